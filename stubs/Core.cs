// Stand-in for the maker's framework (Welririx.Core): results, defaults and conversions.
using System;

namespace Welririx.Core
{
	public enum ResultSeverity
	{
		NoDataFound,
		Error
	}

	public class Result
	{
		#region Private Members
		private readonly bool		m_bSuccess;
		private readonly bool		m_bNoDataFound;
		private readonly string		m_strMessage;
		#endregion

		private Result(bool p_bSuccess, bool p_bNoDataFound, string p_strMessage)
		{
			m_bSuccess		= p_bSuccess;
			m_bNoDataFound	= p_bNoDataFound;
			m_strMessage	= p_strMessage;
		}

		public Result(object p_source, long p_lCode, ResultSeverity p_severity, string p_strMessage)
			: this(p_severity != ResultSeverity.Error, p_severity == ResultSeverity.NoDataFound, p_strMessage)
		{
		}

		public static Result Success { get { return new Result(true, false, ""); } }
		public bool IsSuccess { get { return m_bSuccess; } }
		public bool IsNoDataFound { get { return m_bNoDataFound; } }
		public string Message { get { return m_strMessage; } }

		public static Result operator +(Result p_left, Result p_right)
		{
			return new Result(p_left.m_bSuccess && p_right.m_bSuccess, p_left.m_bNoDataFound || p_right.m_bNoDataFound, (p_left.m_strMessage + " " + p_right.m_strMessage).Trim());
		}
	}

	public static class NullDefault
	{
		public const bool	BoolDefault		= false;
		public const int	IntDefault		= int.MinValue;
		public const string	StringDefault	= "";
	}

	public static class Converter
	{
		public static string CastToString(object p_value)
		{
			return p_value == null ? NullDefault.StringDefault : Convert.ToString(p_value);
		}

		public static int CastToInt(object p_value)
		{
			return p_value == null ? NullDefault.IntDefault : Convert.ToInt32(p_value);
		}
	}
}
