// Stand-in for the maker's framework (Welririx.UI.Web): applets, their components, strings and commands.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Resources;
using System.Security.Principal;
using System.Web;
using System.Web.UI;
using Welririx.Core;

namespace Welririx.UI.Web
{
	public abstract class VisualApplet
	{
		protected abstract string PageUrl { get; }
		protected string PagePath { get { return (HttpRuntime.AppDomainAppVirtualPath ?? "").TrimEnd('/'); } }
		protected IPrincipal CurrentUser { get { return HttpContext.Current?.User; } }
		public Controls.Page Page { get; set; }
		public CompList CompList { get; } = new CompList();
		public string ViewPage { get; private set; }
		public string TabTitle { get; private set; }

		public Result Open()
		{
			Result result = Result.Success;
			result += SetDefaultValues();
			if (result.IsSuccess)
			{
				result += InitView();
			}
			if (result.IsSuccess)
			{
				result += InitialLoad();
			}
			return result;
		}

		public void Close()
		{
			CleanUpStateSettings();
		}

		protected virtual void CleanUpStateSettings()
		{
			CompList.Clear();
		}

		protected virtual Result SetDefaultValues()
		{
			return Result.Success;
		}

		public virtual Result InitView()
		{
			return Result.Success;
		}

		protected virtual Result InitialLoad()
		{
			return Result.Success;
		}

		protected Result SetViewPage(string p_strUrl)
		{
			ViewPage = p_strUrl;
			return Result.Success;
		}

		protected Result SetViewTabTitle(string p_strTitle)
		{
			TabTitle = p_strTitle;
			return Result.Success;
		}

		protected object GetControlValueContaining(string p_strID)
		{
			Controls.Grid grid = Find(Page, p_strID);
			return grid == null ? null : grid.State;
		}

		private static Controls.Grid Find(Control p_control, string p_strID)
		{
			if (p_control is Controls.Grid && p_control.ID.Contains(p_strID))
			{
				return (Controls.Grid)p_control;
			}
			return p_control.Controls.Cast<Control>().Select(control => Find(control, p_strID)).FirstOrDefault(grid => grid != null);
		}

		protected Result OpenMessageBox(string p_strText, CmdShowMessageBox.MessageBoxType p_type)
		{
			return Page.AddCommand(new CmdShowMessageBox(p_strText, p_type));
		}
	}

	public static class ServerApplication
	{
		public static LocalStrings Strings { get; } = new LocalStrings();

		public static object NewComponent(string p_strMoniker, IPrincipal p_user)
		{
			Type type = AppDomain.CurrentDomain.GetAssemblies().Select(assembly => assembly.GetType(p_strMoniker)).FirstOrDefault(found => found != null);
			return type == null ? null : Activator.CreateInstance(type);
		}
	}

	public class LocalStrings
	{
		public string LoadLocalString(string p_strID, object p_owner)
		{
			return new ResourceManager(p_owner.GetType()).GetString(p_strID);
		}

		public Result LoadLocalString(ref string p_strText, object p_owner, string p_strID)
		{
			p_strText = LoadLocalString(p_strID, p_owner);
			return p_strText != null ? Result.Success : new Result(p_owner, 0, ResultSeverity.Error, "No string " + p_strID + ".");
		}
	}

	public class CompList : Dictionary<string, object>
	{
		public void Add(object p_component, string p_strID)
		{
			this[p_strID] = p_component;
		}

		public object GetByID(string p_strID)
		{
			object component;
			return TryGetValue(p_strID, out component) ? component : null;
		}
	}

	// A command for the page: a text to show at a control, or in a message box when ControlID is empty.
	public class CmdSetValidationMsg
	{
		public CmdSetValidationMsg(string p_strControlID, string p_strText)
		{
			ControlID	= p_strControlID;
			Text		= p_strText;
		}

		public string ControlID { get; }
		public string Text { get; }
	}

	public class CmdShowMessageBox : CmdSetValidationMsg
	{
		public enum MessageBoxType
		{
			OK
		}

		public CmdShowMessageBox(string p_strText, MessageBoxType p_type)
			: base(NullDefault.StringDefault, p_strText)
		{
		}
	}
}
