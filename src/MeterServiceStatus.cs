using System;
using System.Data;
using Welririx.Core;
using Welririx.Core.Business;

namespace Welririx.MeterManagement.Water
{
	/// <summary>
	/// Whether a meter in a service status is switched on or off.
	/// </summary>
	public enum MeterOnOff
	{
		Off	= 0,
		On	= 1
	}

	/// <summary>
	/// A water service status.
	/// </summary>
	public class WaterServiceStatus
	{
		public string Code { get; set; } = NullDefault.StringDefault;
	}

	/// <summary>
	/// A meter service status.
	/// </summary>
	public interface IMeterServiceStatus
	{
		int MeterServiceStatusKey { get; set; }
		WaterServiceStatus WaterServiceStatus { get; }
		MeterOnOff IsMeterOnOff { get; set; }
		Result LoadByKey();
		Result AddMeterServiceStatus();
		Result UpdateMeterServiceStatus();
		Result DeleteMeterServiceStatus();
	}

	/// <summary>
	/// A meter service status, kept in the table MeterServiceStatus.
	/// </summary>
	public class MeterServiceStatus : BusinessComponent, IMeterServiceStatus
	{
		#region Internal Constants
		internal const string						m_SELECT		= "SELECT MeterServiceStatusKey, Code, MeterOnOff FROM MeterServiceStatus";
		#endregion

		#region Properties
		public int MeterServiceStatusKey { get; set; } = NullDefault.IntDefault;
		public WaterServiceStatus WaterServiceStatus { get; } = new WaterServiceStatus();
		public MeterOnOff IsMeterOnOff { get; set; }
		#endregion

		#region Result LoadByKey().
		/// <summary>
		/// Load the status of MeterServiceStatusKey; "no data found" when there is none.
		/// </summary>
		public Result LoadByKey()
		{
			Result result = Result.Success;
			result += Execute(m_SELECT + " WHERE MeterServiceStatusKey = @p0", Read, MeterServiceStatusKey);
			return result;
		}
		#endregion

		public Result AddMeterServiceStatus()
		{
			Result result = Result.Success;
			result += Execute("INSERT INTO MeterServiceStatus (Code, MeterOnOff) VALUES (@p0, @p1)", null, WaterServiceStatus.Code, (int)IsMeterOnOff);
			return result;
		}

		public Result UpdateMeterServiceStatus()
		{
			Result result = Result.Success;
			result += Execute("UPDATE MeterServiceStatus SET Code = @p0, MeterOnOff = @p1 WHERE MeterServiceStatusKey = @p2", null, WaterServiceStatus.Code, (int)IsMeterOnOff, MeterServiceStatusKey);
			return result;
		}

		public Result DeleteMeterServiceStatus()
		{
			Result result = Result.Success;
			result += Execute("DELETE FROM MeterServiceStatus WHERE MeterServiceStatusKey = @p0", null, MeterServiceStatusKey);
			return result;
		}

		internal void Read(IDataRecord p_record)
		{
			MeterServiceStatusKey		= Convert.ToInt32(p_record["MeterServiceStatusKey"]);
			WaterServiceStatus.Code		= Convert.ToString(p_record["Code"]);
			IsMeterOnOff				= (MeterOnOff)Convert.ToInt32(p_record["MeterOnOff"]);
		}
	}
}
