/*
 * Tests drive ManageWaterMeterServiceStatusSetupApplet the way its page would, but open it
 * directly instead of through the page's OnLoad. Each test gets a new class instance, so the
 * constructor points BusinessComponent at a new temporary SQLite file, and the first query builds
 * that file from the schema. A test puts rows into the grid's State by hand, calls a click
 * handler, and then checks the table through Stored().
 */
using System;
using System.IO;
using System.Linq;
using Welririx.Core;
using Welririx.Core.Business;
using Welririx.UI.Web.Controls;
using Xunit;

namespace Welririx.MeterManagement.Water.Tests
{
	/// <summary>
	/// The applet as its page opens it, on a fresh database holding the schema's CONNECTED (1, On) and DISCONNECTED (2, Off).
	/// </summary>
	public class ManageWaterMeterServiceStatusSetupAppletTests
	{
		private readonly ManageWaterMeterServiceStatusSetup			m_page		= new ManageWaterMeterServiceStatusSetup();
		private readonly Grid										m_grid		= new Grid { ID = "gdWaterMeterServiceStatus" };
		private readonly ManageWaterMeterServiceStatusSetupApplet	m_applet	= new ManageWaterMeterServiceStatusSetupApplet();
		private readonly Result										m_open;

		public ManageWaterMeterServiceStatusSetupAppletTests()
		{
			// A new GUID file for each test keeps tests from seeing each other's rows; it must be
			// set before Open, whose first query creates the file.
			BusinessComponent.DatabaseFile = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".db");
			// The grid goes into the page's control tree, and the page is attached before Open,
			// because Open here is called without the page's OnLoad, which would otherwise set
			// both up.
			m_page.Controls.Add(m_grid);
			m_applet.Page = m_page;
			m_open = m_applet.Open();
		}

		private static GridRow Row(object p_key, string p_strCode, string p_strOnOff)
		{
			// Cells are keyed by the grid's column IDs and hold strings, as a form post would; the
			// key is null for an added row, and on/off is the enum name.
			return new GridRow { Cells = { ["gcWaterMeterServiceStatusKey"] = new GridCell { Value = p_key }, ["gcWaterMeterServiceStatus"] = new GridCell { Value = p_strCode }, ["gcWaterMeterOnOff"] = new GridCell { Value = p_strOnOff } } };
		}

		private static string Stored()
		{
			// Loads every row in key order as "key:code:OnOff", for example "1:CONNECTED:On
			// 2:DISCONNECTED:Off"; an empty table would still pass the assert, since "no data
			// found" counts as success.
			MeterServiceStatusCollection colMeterServiceStatus = new MeterServiceStatusCollection();
			Assert.True(colMeterServiceStatus.Load().IsSuccess);
			return string.Join(" ", colMeterServiceStatus.Cast<IMeterServiceStatus>().Select(status => status.MeterServiceStatusKey + ":" + status.WaterServiceStatus.Code + ":" + status.IsMeterOnOff));
		}

		[Fact]
		public void OpenShowsTitleAndStatuses()
		{
			Assert.True(m_open.IsSuccess);
			Assert.Equal("Water Meter Service Status Setup", m_applet.TabTitle);
			Assert.Equal("/ManageWaterMeterServiceStatusSetup.aspx", m_applet.ViewPage);
			Assert.Equal(2, ((IMeterServiceStatusCollection)m_applet.CompList.GetByID("MeterServiceStatusCollection")).Cast<object>().Count());
		}

		[Fact]
		public void AddStoresStatus()
		{
			m_grid.State.AddedRows.Add(Row(null, "REMOVED", "Off"));
			Assert.True(m_applet.OnClickWaterMeterServiceStatusAdd().IsSuccess);
			Assert.Equal("1:CONNECTED:On 2:DISCONNECTED:Off 3:REMOVED:Off", Stored());
			// After a successful add the handler clears the grid's pending edits.
			Assert.Empty(m_grid.State.AddedRows);
		}

		[Fact]
		public void UpdateStoresStatusAndKeepsItsOwnCode()
		{
			// Key 2 keeps its own code DISCONNECTED, so the duplicate check must not count the row
			// against itself.
			m_grid.State.UpdatedRows.Add(Row("2", "DISCONNECTED", "On"));
			Assert.True(m_applet.OnClickWaterMeterServiceStatusUpdate().IsSuccess);
			m_grid.State.UpdatedRows.Add(Row("1", "LOCKED", "Off"));
			Assert.True(m_applet.OnClickWaterMeterServiceStatusUpdate().IsSuccess);
			Assert.Equal("1:LOCKED:Off 2:DISCONNECTED:On", Stored());
			Assert.Empty(m_page.Commands);
		}

		[Fact]
		public void DeleteRemovesStatus()
		{
			m_grid.State.DeletedKeys.Add("1");
			Assert.True(m_applet.OnClickWaterMeterServiceStatusDelete().IsSuccess);
			Assert.Equal("2:DISCONNECTED:Off", Stored());
		}

		[Fact]
		public void DuplicateCodeIsRefusedOnAddAndUpdate()
		{
			// CONNECTED already exists, so both the add and the update are refused, yet each
			// handler still reports success and leaves one validation message at the code column,
			// two in all.
			m_grid.State.AddedRows.Add(Row(null, "CONNECTED", "Off"));
			Assert.True(m_applet.OnClickWaterMeterServiceStatusAdd().IsSuccess);
			m_grid.State.UpdatedRows.Add(Row("2", "CONNECTED", "Off"));
			Assert.True(m_applet.OnClickWaterMeterServiceStatusUpdate().IsSuccess);
			Assert.Equal("1:CONNECTED:On 2:DISCONNECTED:Off", Stored());
			Assert.Equal(2, m_page.Commands.Count(command => command.ControlID == "gdWaterMeterServiceStatus!gcWaterMeterServiceStatus" && command.Text == "This meter service status code already exists."));
		}

		[Fact]
		public void VanishedKeyIsNotFoundOnUpdateAndDelete()
		{
			// Key 9 is not in the table. The update reports it in its message, the delete also
			// fails, and neither changes the table.
			m_grid.State.UpdatedRows.Add(Row("9", "LOCKED", "Off"));
			Assert.Contains("Could not find MeterServiceStatus record", m_applet.OnClickWaterMeterServiceStatusUpdate().Message);
			m_grid.State.DeletedKeys.Add("9");
			Result result = m_applet.OnClickWaterMeterServiceStatusDelete();
			Assert.False(result.IsSuccess);
			Assert.Contains("Could not find MeterServiceStatus record", result.Message);
			Assert.Equal("1:CONNECTED:On 2:DISCONNECTED:Off", Stored());
		}
	}
}
