// Stand-in for the maker's framework (Welririx.UI.Web.Controls): the page that hosts an applet, and its controls.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI;
using Welririx.Core;

namespace Welririx.UI.Web.Controls
{
	// Page of the applet named after it (page type + "Applet"), kept in the session from its first visit.
	public class Page : System.Web.UI.Page
	{
		public VisualApplet Applet { get; private set; }
		public List<CmdSetValidationMsg> Commands { get; } = new List<CmdSetValidationMsg>();

		public Result AddCommand(CmdSetValidationMsg p_command)
		{
			Commands.Add(p_command);
			return Result.Success;
		}

		protected override void OnLoad(EventArgs e)
		{
			Applet = Session[GetType().FullName] as VisualApplet;
			if (Applet == null)
			{
				Applet = (VisualApplet)ServerApplication.NewComponent(GetType().BaseType.FullName + "Applet", null);
				Applet.Page = this;
				Show(Applet.Open());
				Session[GetType().FullName] = Applet;
			}
			Applet.Page = this;
			base.OnLoad(e);
		}

		public void Run(string p_strHandler)
		{
			Show((Result)Applet.GetType().GetMethod(p_strHandler).Invoke(Applet, null));
		}

		private void Show(Result p_result)
		{
			if (!p_result.IsSuccess)
			{
				AddCommand(new CmdShowMessageBox(p_result.Message, CmdShowMessageBox.MessageBoxType.OK));
			}
		}

		protected void OnClickClose(object sender, EventArgs e)
		{
			Applet.Close();
			Session.Remove(GetType().FullName);
			Controls.Clear();
			Controls.Add(new LiteralControl("<a href=\"" + Applet.ViewPage + "\">" + HttpUtility.HtmlEncode(Applet.TabTitle) + "</a>"));
		}
	}

	public class NavigationBar : Control
	{
		protected override void Render(HtmlTextWriter writer)
		{
			Page page = (Page)Page;
			writer.Write("<h1>" + HttpUtility.HtmlEncode(page.Applet.TabTitle) + "</h1>");
			foreach (CmdSetValidationMsg command in page.Commands.Where(command => command.ControlID == ""))
			{
				writer.Write("<p class=\"message\">" + HttpUtility.HtmlEncode(command.Text) + "</p>");
			}
		}
	}

	public class Button : System.Web.UI.WebControls.Button
	{
	}

	public class GroupArea : System.Web.UI.WebControls.Panel
	{
	}

	public class GridColumn : Control
	{
		public string Field { get; set; }
		public string Text { get; set; }
	}

	// Lists the rows of the applet's component under its columns (the first is the key) and a row to add; a posted row fills State and runs its handler.
	public class Grid : Control
	{
		public string Component { get; set; }
		public string AddHandler { get; set; }
		public string UpdateHandler { get; set; }
		public string DeleteHandler { get; set; }
		public GridState State { get; } = new GridState();

		private List<GridColumn> Columns { get { return Controls.OfType<GridColumn>().ToList(); } }

		protected override void OnLoad(EventArgs e)
		{
			base.OnLoad(e);
			string[] command = (Page.Request.Form[UniqueID + "$cmd"] ?? "").Split(':');
			if (command.Length == 2)
			{
				GridRow row = new GridRow();
				foreach (GridColumn column in Columns)
				{
					row.Cells[column.ID] = new GridCell { Value = Page.Request.Form[UniqueID + "$" + command[1] + "$" + column.ID] };
				}
				string strHandler = DeleteHandler;
				if (command[0] == "Add")
				{
					State.AddedRows.Add(row);
					strHandler = AddHandler;
				}
				else if (command[0] == "Update")
				{
					State.UpdatedRows.Add(row);
					strHandler = UpdateHandler;
				}
				else
				{
					State.DeletedKeys.Add(row.Cells[Columns[0].ID].Value);
				}
				((Page)Page).Run(strHandler);
			}
		}

		protected override void Render(HtmlTextWriter writer)
		{
			Page page = (Page)Page;
			writer.Write("<table id=\"" + ClientID + "\"><tr>");
			foreach (GridColumn column in Columns)
			{
				writer.Write("<th>" + HttpUtility.HtmlEncode(column.Text) + "</th>");
			}
			writer.Write("</tr>");
			int iRow = 0;
			foreach (object component in (IEnumerable)page.Applet.CompList.GetByID(Component) ?? new object[0])
			{
				RenderRow(writer, (iRow++).ToString(), component, "Update", "Delete");
			}
			RenderRow(writer, "new", null, "Add");
			writer.Write("</table>");
			foreach (CmdSetValidationMsg command in page.Commands.Where(command => command.ControlID.StartsWith(ID + "!")))
			{
				writer.Write("<p class=\"validation\">" + HttpUtility.HtmlEncode(command.Text) + "</p>");
			}
		}

		private void RenderRow(HtmlTextWriter writer, string p_strRow, object p_component, params string[] p_commands)
		{
			writer.Write("<tr>");
			foreach (GridColumn column in Columns)
			{
				string strName = UniqueID + "$" + p_strRow + "$" + column.ID;
				string strValue = (State.Refreshed ? null : Page.Request.Form[strName]) ?? (p_component == null ? "" : Converter.CastToString(DataBinder.Eval(p_component, column.Field)));
				strValue = HttpUtility.HtmlAttributeEncode(strValue);
				writer.Write(column == Columns[0] ? "<td>" + strValue + "<input type=\"hidden\"" : "<td><input");
				writer.Write(" name=\"" + strName + "\" value=\"" + strValue + "\"></td>");
			}
			foreach (string strCommand in p_commands)
			{
				writer.Write("<td><button name=\"" + UniqueID + "$cmd\" value=\"" + strCommand + ":" + p_strRow + "\">" + strCommand + "</button></td>");
			}
			writer.Write("</tr>");
		}
	}

	public class GridCell
	{
		public object Value { get; set; }
	}

	public class GridRow
	{
		public Dictionary<string, GridCell> Cells { get; } = new Dictionary<string, GridCell>();
	}

	public class GridState
	{
		public List<GridRow> AddedRows { get; } = new List<GridRow>();
		public List<GridRow> UpdatedRows { get; } = new List<GridRow>();
		public List<object> DeletedKeys { get; } = new List<object>();
		public bool Refreshed { get; private set; }

		public Result AcceptEdits()
		{
			AddedRows.Clear();
			UpdatedRows.Clear();
			DeletedKeys.Clear();
			return Result.Success;
		}

		public Result Refresh(bool p_bReload)
		{
			Refreshed = p_bReload;
			return Result.Success;
		}
	}
}
