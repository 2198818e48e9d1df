/*
 * Code-behind for the water meter service status page. It declares the form, the navigation bar,
 * two buttons, a group area and a grid with three columns. Its Page_Load has no body, because grid
 * loading and grid actions are handled by the applet that uses this page as its view.
 */
using System;

namespace Welririx.MeterManagement.Water
{
	/// <summary>
	/// Page for setting up water meter service statuses.
	/// </summary>
	public class ManageWaterMeterServiceStatusSetup : Welririx.UI.Web.Controls.Page
	{
		protected System.Web.UI.HtmlControls.HtmlForm	form1;
		protected Welririx.UI.Web.Controls.NavigationBar	NavigationBar1;
		protected Welririx.UI.Web.Controls.Button			Button1;
		protected Welririx.UI.Web.Controls.Button			btnClose;
		protected Welririx.UI.Web.Controls.GroupArea		gaWaterMeterServiceStatus;
		/// <summary>
		/// The applet finds this grid by the name "gdWaterMeterServiceStatus", and it reads row
		/// cells by the three column names below, so renaming any of these breaks those lookups.
		/// </summary>
		protected Welririx.UI.Web.Controls.Grid			gdWaterMeterServiceStatus;
		protected Welririx.UI.Web.Controls.GridColumn		gcWaterMeterServiceStatusKey;
		protected Welririx.UI.Web.Controls.GridColumn		gcWaterMeterServiceStatus;
		protected Welririx.UI.Web.Controls.GridColumn		gcWaterMeterOnOff;

		protected void Page_Load(object sender, System.EventArgs e)
		{
		}
	}
}
