/*
 * Backs an editable grid of water meter service statuses. SetDefaultValues creates a collection
 * component and stores it in CompList under a fixed key. InitialLoad, LoadWaterMeterServiceStatus
 * and ValidateWaterMeterServiceStatus read the collection back by that key, so SetDefaultValues
 * has to run before any of them. The Add, Update and Delete handlers read the grid's state and act
 * only on its first added, updated or deleted row, writing through a newly created single-status
 * component and then reloading the collection and refreshing the grid. Results accumulate with +=,
 * and each later step runs only while the combined result is still a success.
 */
using System;
using Welririx.Core;
using Welririx.Core.Business;
using Welririx.UI.Web;
using Welririx.UI.Web.Controls;
using System.Web.UI.HtmlControls;

namespace Welririx.MeterManagement.Water
{
	/// <summary>
	/// Applet for setting up water meter service statuses.
	/// </summary>
    public class ManageWaterMeterServiceStatusSetupApplet : Welririx.UI.Web.VisualApplet
	{
		#region Private Constants
		/// <summary>
		/// CompList key for the cached collection; SetDefaultValues, LoadWaterMeterServiceStatus
		/// and ValidateWaterMeterServiceStatus have to use this same string.
		/// </summary>
		private const string						m_METERSERVICESTATUSCOLLECTION		= "MeterServiceStatusCollection";
		/// <summary>
		/// Monikers passed to ServerApplication.NewComponent: the first creates one status record,
		/// and the second creates the collection.
		/// </summary>
		private const string						m_METERSERVICESTATUSMoniker = "Welririx.MeterManagement.Water.MeterServiceStatus";
		private const string						m_METERSERVICESTATUSCOLLECTIONMoniker = "Welririx.MeterManagement.Water.MeterServiceStatusCollection";
		/// <summary>
		/// Matched by GetControlValueContaining to find the grid state, and also used as the prefix
		/// of the validation target "gdWaterMeterServiceStatus!gcWaterMeterServiceStatus".
		/// </summary>
		private const string						m_WATERMETERSERVICESTATUSGrid		= "gdWaterMeterServiceStatus";
		#endregion


		#region ASPX Pages
		private const string						m_PAGE								= "ManageWaterMeterServiceStatusSetup.aspx";
		#endregion


        /// <summary>
        /// URL of this applet.
        /// </summary>
		#region PageURL Property
		protected override string PageUrl
		{
			get
			{
				// Joins PagePath and the page name with a slash; for a PagePath of "Water/Pages"
				// this gives "Water/Pages/ManageWaterMeterServiceStatusSetup.aspx", which InitView
				// passes to SetViewPage.
				return PagePath +"/"+ m_PAGE;
			}
		}
		#endregion


		#region Result Codes
		/// <summary>
		/// Container for result codes.
		/// </summary>
		public struct ResultCodesApplet
		{
			/// <summary>
			/// A method or property was called without a valid component.
			/// </summary>
			public const long							NULLComponent								= 0;
			/// <summary>
			/// A control was not found.
			/// </summary>
			public const long							NOTFOUNDControl							= 1;
			/// <summary>
			/// Loading the Meter Service Status component failed.
			/// </summary>
			public const long							FAILEDLoad								= 2;
			/// <summary>
			/// The Meter Service Status record was not found in the database when trying to update or delete.
			/// </summary>
			public const long							NODATAFound								= 3;
			/// <summary>
			/// Performing Database Operations failed.
			/// </summary>
			public const long							FAILEDOperation							= 4;
		}
		#endregion

		#region Void CleanUpStateSettings().
        /// <summary>
        /// Clean up all stateful stuff before navigating away from the applet.
        /// </summary>
		protected override void CleanUpStateSettings()
		{
			// The applet keeps no state of its own beyond CompList entries, so only the base
			// cleanup runs.
			base.CleanUpStateSettings();
		}
		#endregion

		#region Result SetDefaultValues().
        /// <summary>
        /// Set default values.
        /// </summary>
		protected override Result SetDefaultValues()
		{
			Result result = Result.Success;

			// If the base defaults fail, the collection is never created.
			result += base.SetDefaultValues();

			if (result.IsSuccess)
			{
				// A null or non-collection component is skipped silently here; the missing entry
				// shows up later as NULLComponent from LoadWaterMeterServiceStatus or
				// ValidateWaterMeterServiceStatus.
				IMeterServiceStatusCollection colMeterServiceStatus = ServerApplication.NewComponent(m_METERSERVICESTATUSCOLLECTIONMoniker, CurrentUser) as IMeterServiceStatusCollection;
				if (colMeterServiceStatus != null)
				{
					CompList.Add(colMeterServiceStatus, m_METERSERVICESTATUSCOLLECTION);
				}
			}
			return result;
		}
		#endregion
		
		#region InitView().
        /// <summary>
        /// Set the view page of this applet.
        /// </summary>
		public override Result InitView()
		{
			Result result = Result.Success;

			result += base.SetViewPage(PageUrl);

			return result;
		}
		#endregion

		#region Result InitialLoad().
        /// <summary>
        /// Do an initial load when the UI has been made visible since the applet was instantiated.
        /// </summary>
		protected override Result InitialLoad()
		{
			Result result = Result.Success;
			result += base.InitialLoad();

			if (result.IsSuccess)
			{
				// The title text comes from the local string resource
				// "WaterMeterServiceStatusTitle" and is loaded before the data.
				result += base.SetViewTabTitle(ServerApplication.Strings.LoadLocalString("WaterMeterServiceStatusTitle", this));
			}
			
			if (result.IsSuccess)
			{
				// Fills the cached collection, which is also the data that duplicate checks scan.
				result += this.LoadWaterMeterServiceStatus();
			}
			return result;
		}
		#endregion

		public Result OnClickWaterMeterServiceStatusAdd()
		{
			Result result = Result.Success;

			// Any control value that is not a GridState, or a missing one, gives null and ends in
			// NOTFOUNDControl.
			GridState gridstateWaterMeterServiceStatus = GetControlValueContaining(m_WATERMETERSERVICESTATUSGrid) as GridState;
			
			if(gridstateWaterMeterServiceStatus != null)
			{
				// With no added rows the handler returns success and does nothing; when there are
				// several added rows, only the first is saved.
				if(gridstateWaterMeterServiceStatus.AddedRows.Count > 0)
				{
					bool bWaterMeterStatusCodeDuplicate = NullDefault.BoolDefault;
					string strCode = Converter.CastToString(gridstateWaterMeterServiceStatus.AddedRows[0].Cells["gcWaterMeterServiceStatus"].Value);
					
					// A new row has no key yet, so the default int is passed, and the validation
					// skips only a record whose key equals that default.
					result += this.ValidateWaterMeterServiceStatus(NullDefault.IntDefault, strCode, out bWaterMeterStatusCodeDuplicate);

					if(result.IsSuccess)
					{
						//There were no duplicates found.
						if(!bWaterMeterStatusCodeDuplicate)
						{
							IMeterServiceStatus waterMeterServiceStatus = ServerApplication.NewComponent(m_METERSERVICESTATUSMoniker, CurrentUser) as IMeterServiceStatus;
            
							if(waterMeterServiceStatus != null)
							{
								waterMeterServiceStatus.WaterServiceStatus.Code = strCode;
								// Enum.Parse takes the cell text as a MeterOnOff member name or
								// number; any other text throws ArgumentException, which is not
								// caught here.
								waterMeterServiceStatus.IsMeterOnOff = (MeterOnOff)System.Enum.Parse(typeof(MeterOnOff), Converter.CastToString(gridstateWaterMeterServiceStatus.AddedRows[0].Cells["gcWaterMeterOnOff"].Value));

								result += waterMeterServiceStatus.AddMeterServiceStatus();

								if(result.IsSuccess)
								{
									// Edits are accepted only after a successful save. The
									// collection is then reloaded, so later duplicate checks see
									// the new code, and then the grid is refreshed.
									result += gridstateWaterMeterServiceStatus.AcceptEdits();
								}

								if(result.IsSuccess)
								{
									result += this.LoadWaterMeterServiceStatus();
								}

								if (result.IsSuccess)
								{
									result += gridstateWaterMeterServiceStatus.Refresh(true);
								}
							}
							else
							{
								result += new Result(this, ResultCodesApplet.NULLComponent, ResultSeverity.Error, "Could not create MeterServiceStatus component in OnClickWaterMeterServiceStatusAdd().");
							}
						}
						else
						{
							// On a duplicate, nothing is saved and the edits are not accepted; the
							// message is attached to the code column of the grid.
							result += DisplayMessage("DuplicateMeterServiceStatus", m_WATERMETERSERVICESTATUSGrid+"!gcWaterMeterServiceStatus");
						}
					}
				}
			}
			else
			{
				result += new Result(this, ResultCodesApplet.NOTFOUNDControl, ResultSeverity.Error, "Could not find WaterMeterServiceStatus grid in OnClickWaterMeterServiceStatusAdd().");
			}
			
			return result;
		}

		/// <summary>
		/// Deletes the record behind the grid's first deleted key after loading it to confirm it
		/// exists, then reloads the collection and refreshes the grid.
		/// </summary>
		public Result OnClickWaterMeterServiceStatusDelete()
		{
			Result result = Result.Success;

			GridState gridstateWaterMeterServiceStatus = GetControlValueContaining(m_WATERMETERSERVICESTATUSGrid) as GridState;
			
			if(gridstateWaterMeterServiceStatus != null)
			{
				if(gridstateWaterMeterServiceStatus.DeletedKeys.Count > 0)
				{
					IMeterServiceStatus waterMeterServiceStatus = ServerApplication.NewComponent(m_METERSERVICESTATUSMoniker, CurrentUser) as IMeterServiceStatus;
            
					if(waterMeterServiceStatus != null)
					{
						// Only the first deleted key is handled, even if several rows were
						// removed.
						waterMeterServiceStatus.MeterServiceStatusKey = Converter.CastToInt(gridstateWaterMeterServiceStatus.DeletedKeys[0]);
						result += waterMeterServiceStatus.LoadByKey();

						if(result.IsSuccess)
						{
							// LoadByKey can succeed without finding a row, so IsNoDataFound is
							// checked separately and reported as NODATAFound.
							if(!result.IsNoDataFound)
							{
								result += waterMeterServiceStatus.DeleteMeterServiceStatus();

							}
							else
							{
								result += new Result(this, ResultCodesApplet.NODATAFound, ResultSeverity.Error, "Could not find MeterServiceStatus record in OnClickWaterMeterServiceStatusDelete().");
							}
						}
						else
						{
							result += new Result(this, ResultCodesApplet.FAILEDLoad, ResultSeverity.Error, "Could not load MeterServiceStatus component in OnClickWaterMeterServiceStatusDelete().");
						}
					}
					else
					{
						result += new Result(this, ResultCodesApplet.NULLComponent, ResultSeverity.Error, "Could not create MeterServiceStatus component in OnClickWaterMeterServiceStatusDelete().");
					}

					// The reload and the refresh run only when the load and the delete both
					// succeeded.
					if(result.IsSuccess)
					{
						result += this.LoadWaterMeterServiceStatus();
					}

					if (result.IsSuccess)
					{
						result += gridstateWaterMeterServiceStatus.Refresh(true);
					}
				}
			}
			else
			{
				result += new Result(this, ResultCodesApplet.NOTFOUNDControl, ResultSeverity.Error, "Could not find WaterMeterServiceStatus grid in OnClickWaterMeterServiceStatusDelete().");
			}
			
			return result;
		}

		public Result OnClickWaterMeterServiceStatusUpdate()
		{
			Result result = Result.Success;

			GridState gridstateWaterMeterServiceStatus = GetControlValueContaining(m_WATERMETERSERVICESTATUSGrid) as GridState;
			
			if(gridstateWaterMeterServiceStatus != null)
			{
				if(gridstateWaterMeterServiceStatus.UpdatedRows.Count > 0)
				{
					bool bWaterMeterStatusCodeDuplicate						= NullDefault.BoolDefault;

					int iWaterMeterServiceStatusKey							= Converter.CastToInt(gridstateWaterMeterServiceStatus.UpdatedRows[0].Cells["gcWaterMeterServiceStatusKey"].Value);
					string strWaterMeterServiceStatus						= Converter.CastToString(gridstateWaterMeterServiceStatus.UpdatedRows[0].Cells["gcWaterMeterServiceStatus"].Value);

					// Passing the row's own key excludes that record, so keeping its code
					// unchanged is not a duplicate. For example, if row 5 has code "ON", record 5
					// is skipped, but a record with key 7 and code "ON" marks it as a duplicate.
					result += this.ValidateWaterMeterServiceStatus(iWaterMeterServiceStatusKey, strWaterMeterServiceStatus, out bWaterMeterStatusCodeDuplicate);

					if(result.IsSuccess)
					{
						//There were no duplicates found.
						if(!bWaterMeterStatusCodeDuplicate)
						{
							IMeterServiceStatus waterMeterServiceStatus = ServerApplication.NewComponent(m_METERSERVICESTATUSMoniker, CurrentUser) as IMeterServiceStatus;
            
							if(waterMeterServiceStatus != null)
							{
								waterMeterServiceStatus.MeterServiceStatusKey = iWaterMeterServiceStatusKey;
								// The stored record is loaded first, so the update changes only
								// the code and the on/off value and keeps its other loaded values.
								result += waterMeterServiceStatus.LoadByKey();

								if(result.IsSuccess)
								{
									if(!result.IsNoDataFound)
									{
										waterMeterServiceStatus.WaterServiceStatus.Code = strWaterMeterServiceStatus;
										waterMeterServiceStatus.IsMeterOnOff = (MeterOnOff)System.Enum.Parse(typeof(MeterOnOff), Converter.CastToString(gridstateWaterMeterServiceStatus.UpdatedRows[0].Cells["gcWaterMeterOnOff"].Value));


										result += waterMeterServiceStatus.UpdateMeterServiceStatus();
										if(result.IsSuccess)
										{
											result += gridstateWaterMeterServiceStatus.AcceptEdits();
										}

										if(result.IsSuccess)
										{
											result += this.LoadWaterMeterServiceStatus();
										}

										if (result.IsSuccess)
										{
											result += gridstateWaterMeterServiceStatus.Refresh(true);
										}
									}
									else
									{
										result += new Result(this, ResultCodesApplet.NODATAFound, ResultSeverity.Error, "Could not find MeterServiceStatus record in OnClickWaterMeterServiceStatusUpdate().");
									}
								}
								else
								{
									result += new Result(this, ResultCodesApplet.FAILEDLoad, ResultSeverity.Error, "Could not load MeterServiceStatus component in OnClickWaterMeterServiceStatusUpdate().");
								}
							}
							else
							{
								result += new Result(this, ResultCodesApplet.NULLComponent, ResultSeverity.Error, "Could not create MeterServiceStatus component in OnClickWaterMeterServiceStatusUpdate().");
							}
						}
						else
						{
							result += DisplayMessage("DuplicateMeterServiceStatus", m_WATERMETERSERVICESTATUSGrid+"!gcWaterMeterServiceStatus");
						}
					}
				}
			}
			else
			{
				result += new Result(this, ResultCodesApplet.NOTFOUNDControl, ResultSeverity.Error, "Could not find WaterMeterServiceStatus grid in OnClickWaterMeterServiceStatusUpdate().");
			}
			
			return result;
		}

		/// <summary>
		/// Loads the local string for p_strMessageID. If p_strControlID equals
		/// NullDefault.StringDefault, the text is shown in an OK message box; otherwise it is sent
		/// to the page as a validation message on that control.
		/// </summary>
		private Result DisplayMessage(string p_strMessageID, string p_strControlID)
		{
			Result result			= Result.Success;
			
			string strMessage = NullDefault.StringDefault;
			result += ServerApplication.Strings.LoadLocalString(ref strMessage, this, p_strMessageID);

			if(result.IsSuccess)
			{
				if(p_strControlID.Equals(NullDefault.StringDefault))
				{
					result += OpenMessageBox(strMessage, CmdShowMessageBox.MessageBoxType.OK);
				}
				else
				{
					result += this.Page.AddCommand( new CmdSetValidationMsg(p_strControlID, strMessage));
				}

				// This checks the combined result, so a failed load plus a failed display leaves
				// both errors and a FAILEDOperation in the result.
				if(!result.IsSuccess)
				{
					result += new Result(this, ResultCodesApplet.FAILEDOperation, ResultSeverity.Error, "Display Message failed. in DisplayMessage.");
				}
			}
			else
			{
				result += new Result(this, ResultCodesApplet.FAILEDOperation, ResultSeverity.Error, "Unable to read resource file in DisplayMessage.");
			}

			return result;
		}

		private Result LoadWaterMeterServiceStatus()
		{
			Result result = Result.Success;

			// The same CompList entry that SetDefaultValues added; it is null if creation failed.
			IMeterServiceStatusCollection colMeterServiceStatus = CompList.GetByID(m_METERSERVICESTATUSCOLLECTION) as IMeterServiceStatusCollection;
			
			if (colMeterServiceStatus != null)
			{
				// Reloads the collection contents in place, so the next validation works against
				// current data.
				result += colMeterServiceStatus.Load();
			}
			else
			{
				result += new Result(this, ResultCodesApplet.NULLComponent, ResultSeverity.Error, "Could not retrieve the MeterServiceStatusCollection component from complist in LoadWaterMeterServiceStatus().");
			}
			
			return result;

		}

		/// <summary>
		/// Scans the cached collection in a linear pass, stopping at the first record whose key
		/// differs from p_iWaterMeterStatusKey and whose code equals p_sWaterMeterStatusCode
		/// through String.Equals, which is case-sensitive, so "On" and "ON" do not count as
		/// duplicates.
		/// </summary>
		private Result ValidateWaterMeterServiceStatus(int p_iWaterMeterStatusKey, string p_sWaterMeterStatusCode, out bool p_bWaterMeterStatusCodeExists)
		{
			Result result						= Result.Success;
			bool bWaterMeterStatusCodeExists	= NullDefault.BoolDefault;

			IMeterServiceStatusCollection colMeterServiceStatus = CompList.GetByID(m_METERSERVICESTATUSCOLLECTION) as IMeterServiceStatusCollection;
			
			if (colMeterServiceStatus != null)
			{
				foreach(IMeterServiceStatus meterServiceStatus in colMeterServiceStatus)
				{
					if((p_iWaterMeterStatusKey != meterServiceStatus.MeterServiceStatusKey) && (meterServiceStatus.WaterServiceStatus.Code.Equals(p_sWaterMeterStatusCode)))
					{
						bWaterMeterStatusCodeExists = true;
						break;
					}

				}


			}
			else
			{
				result += new Result(this, ResultCodesApplet.NULLComponent, ResultSeverity.Error, "Could not retrieve the MeterServiceStatusCollection component from complist in ValidateWaterMeterServiceStatus().");
			}

			// The out value is assigned on every path and stays false when the collection is
			// missing, so callers check IsSuccess before trusting it.
			p_bWaterMeterStatusCodeExists = bWaterMeterStatusCodeExists;


			return result;

		}

	}
}
