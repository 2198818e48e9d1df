using System.Collections;
using System.Collections.Generic;
using Welririx.Core;
using Welririx.Core.Business;

namespace Welririx.MeterManagement.Water
{
	/// <summary>
	/// All meter service statuses; enumerates IMeterServiceStatus.
	/// </summary>
	public interface IMeterServiceStatusCollection : IEnumerable
	{
		Result Load();
	}

	/// <summary>
	/// All meter service statuses in the database.
	/// </summary>
	public class MeterServiceStatusCollection : BusinessComponent, IMeterServiceStatusCollection
	{
		#region Private Members
		private readonly List<IMeterServiceStatus>	m_listMeterServiceStatus	= new List<IMeterServiceStatus>();
		#endregion

		#region Result Load().
		/// <summary>
		/// Load every meter service status, in key order.
		/// </summary>
		public Result Load()
		{
			Result result = Result.Success;
			m_listMeterServiceStatus.Clear();
			result += Execute(MeterServiceStatus.m_SELECT + " ORDER BY MeterServiceStatusKey", p_record =>
			{
				MeterServiceStatus meterServiceStatus = new MeterServiceStatus();
				meterServiceStatus.Read(p_record);
				m_listMeterServiceStatus.Add(meterServiceStatus);
			});
			return result;
		}
		#endregion

		public IEnumerator GetEnumerator()
		{
			return m_listMeterServiceStatus.GetEnumerator();
		}
	}
}
