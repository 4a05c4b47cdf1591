/*
 * Builds and wires the main form's memory-channel features: a borderless "clear all memory
 * channels" confirmation form, the mode change forced by a frequency operation while on a memory
 * channel, the CAT exchange that reads a memory-channel image from the radio or writes one back
 * and checks it, stepping through channels and groups, and the QMB list popup. Reads and writes
 * share the isGettingMemoryChannelData and isSendingMemoryChannelData flags. The request methods
 * set these flags, and RecvMemoryChannelList reads them to decide whether a reply is loaded or
 * compared against _sending_MemCatDataBin. Channel indexes in lastMChItem run 0–98 for ordinary
 * channels, and indexes from 99 form lower/upper pairs.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Drawing;
using System.Data;
using System.Text;
using System.Windows.Forms;

namespace ZalsaRen
{
	partial class frmTopMain : Form
	{
		/// <summary>
		/// Builds the confirmation once: a framed box holding a title image and two buttons, placed
		/// in a borderless form with no control box and no taskbar entry. Button index 0 acts as OK
		/// and index 1 as Cancel.
		/// </summary>
		private void setup_AllMemoryClearBoxOnMenu(){
			layout_box_AllMemoryClear = new KameFrame("layout_box_AllMemoryClear");	// Select_MList_Window
			layout_box_AllMemoryClear.MaximumSize = new System.Drawing.Size(192, 71);
			layout_box_AllMemoryClear.BackColor = ColorStore.AreaBlack;
			layout_box_AllMemoryClear.FramePadding = new System.Windows.Forms.Padding(2);
			layout_box_AllMemoryClear.FrameColor = ColorStore.ShapeRed;
			layout_box_AllMemoryClear.Fill = true;
			
			var buttons = ButtonStore.Get_Select_MListAllMemoryClearButtons();
			
			var img = ResourceData.Load("\\M-LIST\\Image-TopOfBtn\\T_M-LIST_MEM-CLEAR_182x30.png");
			var frame_title = new KamePanel("AllMemoryClearImage");
			frame_title.Location = new System.Drawing.Point(3 + 3, 3);
			frame_title.Size = new System.Drawing.Size(img.Size.Width, img.Size.Height);
			frame_title.BackgroundImage = img;
			layout_box_AllMemoryClear.Controls.Add(frame_title);
			
			// Both buttons sit 6 px below the title image, with OK at x=4 and Cancel at x=100.
			buttons.AllMemoryClear_Buttons[0].Location = new System.Drawing.Point(2 + 2 + 0, img.Size.Height + 3 + 3);
			layout_box_AllMemoryClear.Controls.Add(buttons.AllMemoryClear_Buttons[0]);
			
			buttons.AllMemoryClear_Buttons[1].Location = new System.Drawing.Point(95 + 2 + 3, img.Size.Height + 3 + 3);
			layout_box_AllMemoryClear.Controls.Add(buttons.AllMemoryClear_Buttons[1]);

			frmAllMemoryClear = new frmForbiddenUserClose{
				Name = "frmAllMemoryClear",
			}; 
			frmAllMemoryClear.ClientSize = new System.Drawing.Size(
					layout_box_AllMemoryClear.Width,
					layout_box_AllMemoryClear.Height);
			frmAllMemoryClear.Controls.Add(layout_box_AllMemoryClear);
			frmAllMemoryClear.ControlBox = false;
			frmAllMemoryClear.Text = "";
			frmAllMemoryClear.ShowInTaskbar = false;
			frmAllMemoryClear.FormBorderStyle = FormBorderStyle.None;
			
			// The same form is reused, so each Shown event clears both buttons' pressed state. It
			// then places the form so its right edge is 1 px past the Erase button's right edge
			// and 72 px above that button, and resets the progress display to 0.
			frmAllMemoryClear.Shown += delegate(object so, EventArgs ea) {
					buttons.AllMemoryClear_Buttons[0].Pressed = false;
					buttons.AllMemoryClear_Buttons[1].Pressed = false;
					frmAllMemoryClear.Location = new System.Drawing.Point(
						memchListFrm.Location.X + memchListWindow.Erase_Button.Location.X + memchListWindow.Erase_Button.Width - frmAllMemoryClear.Width + 1,
						memchListFrm.Location.Y + memchListWindow.Erase_Button.Location.Y - 72
					);
					frmAllMemoryClear.Focus();
					this.setGettingDataProgress(0);
			};
			
			var btn_okay = buttons.AllMemoryClear_Buttons[0];
			BeepPlayer.Instance.SetupMouseDownBeep(btn_okay, Beep.Normal);
			// Only the left button acts. The dialog is force-closed first, and only then is the
			// whole memory channel list cleared.
			btn_okay.MouseDown += delegate(object so, MouseEventArgs ea) {
				if (ea.Button == MouseButtons.Left) {
						frmAllMemoryClear.ForceClose();
						AllMemoryClearChannelList();		// Memory Channel List
				}
			};
			
			var btn_cancel = buttons.AllMemoryClear_Buttons[1];
			BeepPlayer.Instance.SetupMouseDownBeep(btn_cancel, Beep.Normal);
			btn_cancel.MouseDown += delegate(object so, MouseEventArgs ea) {
				if (ea.Button == MouseButtons.Left) {
					frmAllMemoryClear.ForceClose();
				}
			};
		}
		
		
		/// <summary>
		/// QMB mode resets its selection, both memory-channel modes go to
		/// TransitionOperationModeMch, and any other mode is left as it is.
		/// </summary>
		private void TransitionOperationModeByFreqOperation(int ch, bool isKeyboard)
		{
			switch (mode[ch]) {
			case OperationMode.Qmb:
				ResetQmbSelectMode(ch, true);
				break;
			case OperationMode.MCh:
			case OperationMode.MChTag:
				TransitionOperationModeMch(ch, isKeyboard);
				break;
			default:
				break;
			}
		}
		
		/// <summary>
		/// Leaves memory-channel mode after a frequency operation. The default is MT with limits of
		/// 30 kHz to 75 MHz. PMS is chosen only when the input did not come from the keyboard, the
		/// current item lies in 99..116, and its partner channel is VALID.
		/// </summary>
		private void TransitionOperationModeMch(int ch, bool isKeyboard)
		{
			OperationMode lastMode = mode[ch];
			int newMaxLimitHz = 75000000;
			int newMinLimitHz = 30000;
			bool existsChannelPair = !isKeyboard && (99 <= lastMChItem[ch] && lastMChItem[ch] < 99+6*3);
			if (existsChannelPair) {
				int chPair = lastMChItem[ch];
				// Pairing example: 99 is odd and pairs with 100, while 100 is even and pairs back
				// with 99. Together with GetMemoryChannelStr, this matches P1L with P1U.
				if (lastMChItem[ch] % 2 == 0) {
					chPair--;
				} else {
					chPair++;
				}
				uint idxPair;
				ChParam paramPair = _MemCatData.m_MemUserData.GetChParam(chPair, out idxPair);
				MemChItem memItemPair = _MemCatData.m_MemUserData.GetMemChItem(chPair, paramPair);
				if (memItemPair.status == clsEle_ENUM.MemChDataStatus.VALID) {
					mode[ch] = OperationMode.Pms;
					uint idxLastMCh;
					ChParam paramLastMCh = _MemCatData.m_MemUserData.GetChParam(lastMChItem[ch], out idxLastMCh);
					// The larger of the two idx values from GetChParam becomes the upper limit and
					// the smaller becomes the lower limit.
					newMaxLimitHz = (int)((idxPair >= idxLastMCh)? idxPair: idxLastMCh);
					newMinLimitHz = (int)((idxPair >= idxLastMCh)? idxLastMCh: idxPair);
				} else {
					mode[ch] = OperationMode.MT;
				}
			} else {
				mode[ch] = OperationMode.MT;
			}
			// Limits, mode displays and function memory are updated only when the mode actually
			// changed. The sub frequency window mirrors channel 1 only.
			if (lastMode != mode[ch]) {
				SetLimit(ch, newMaxLimitHz, newMinLimitHz);
				ChWindow_G2_3[ch].ChOpeWindow_G1.SetMode(mode[ch], "", -1);
				if (ch == 1) {
					_SubFreqWindow.SetMode(mode[ch], "", -1);
				}
				SetFunctionMemoryChannel(ch);
			}
		}
		
		/// <summary>
		/// Queues the read command followed by 50 empty requests. It sets exactly one flag so that
		/// the reply is taken as loaded data (isGetting true) or as send verification (false). Port
		/// and data alerts stay held until RecvMemoryChannelList releases them.
		/// </summary>
		private void RequestGetMemoryChannelData(bool isGetting)
		{
			_catWriteParam.Request(CatDataMemoryCh.CreateRead());
			if (isGetting) {
				isGettingMemoryChannelData = true;
				isSendingMemoryChannelData = false;
			} else {
				isGettingMemoryChannelData = false;
				isSendingMemoryChannelData = true;
			}
			byte[] dummy = new byte[0];
			for (int i = 0; i < 50; i++) {
				_catWriteParam.Request(dummy);
			}
			AlertHold(AlertID.CatPort, true);
			AlertHold(AlertID.CatData, true);
		}

		/// <summary>
		/// Alert holds are released before the flags are checked, so a reply that arrives with both
		/// flags false only clears the alerts. On a checksum failure, the failure is reported and
		/// nothing is loaded.
		/// </summary>
		private void RecvMemoryChannelList(byte[] cat_payload)
		{
			AlertHold(AlertID.CatPort, false);
			AlertHold(AlertID.CatData, false);
			if (isGettingMemoryChannelData) {
				memch_get_Timer.Stop();
				
				var cat_FT817D = AH068H_MemCatData.Decode(cat_payload);
				AH068H_MemCatData cat_FTDX = null;
				AH068H_MemUserData data_FTDX = null;
				// Images from the AH080H-format radio are validated in that layout, copied into a
				// fresh AH068H structure with the same Rand, and serialized again.
				// LoadMemoryChannelList therefore receives AH068H-layout bytes on either branch.
				if (modelParam.radio == RadioType.FT710) {
					var cat_FT710 = new AH080H_MemCatData(cat_FT817D);
					var data_FT710 = cat_FT710.m_MemUserData;
					if (data_FT710.DataValidation()) {
						Console.WriteLine("SUM OK {0:X2}", data_FT710.SUM);
					} else {
						Console.WriteLine("SUM NG");
						setGettingDataFailed(true);
						return;
					}
					cat_FTDX = new AH068H_MemCatData();
					cat_FTDX.Rand = cat_FT710.Rand;
					data_FTDX = cat_FTDX.m_MemUserData;
					data_FT710.ExportTo_AH068H_MemUserData(data_FTDX);
					cat_FT817D = cat_FTDX.GetData();
				} else {
					cat_FTDX = new AH068H_MemCatData(cat_FT817D);
					data_FTDX = cat_FTDX.m_MemUserData;
					if (data_FTDX.DataValidation()) {
						Console.WriteLine("SUM OK {0:X2}", data_FTDX.SUM);
					} else {
						Console.WriteLine("SUM NG");
						setGettingDataFailed(true);
						return;
					}
				}
				// An image whose EquipData is 134 is converted against the current _MemCatData and
				// serialized again before loading.
				if (data_FTDX.EquipData == 134) {
					Console.WriteLine("SpecialConvert_for_RecvAH076H()");
					data_FTDX.SpecialConvert_for_RecvAH076H(_MemCatData);
					cat_FT817D = cat_FTDX.GetData();
				}
				gettingDlg.SetDateTime();
				LoadMemoryChannelList(cat_FT817D);
				setGettingDataProgress(100);
				setGettingDataComplete();
			} else if (isSendingMemoryChannelData) {
				memch_send_Timer.Stop();
				
				byte[] verify_MemCatData = AH068H_MemCatData.Decode(cat_payload);
				// Byte 0 is zeroed in both arrays, so it never affects the comparison.
				// _sending_MemCatDataBin is changed in place.
				verify_MemCatData[0] = 0;
				_sending_MemCatDataBin[0] = 0;
				bool isVerifyDataOK = _sending_MemCatDataBin.SequenceEqual(verify_MemCatData);
				if (isVerifyDataOK) {
					Console.WriteLine("Verify OK");
					sendingDlg.SetDateTime();
					setSendingDataProgress(100);
					setSendingDataComplete();
				} else {
					Console.WriteLine("Verify NG");
					setSendingDataFailed(true);
				}
			}
		}
		
		private void DumpMemoryChannelData(int idx) {
			System.Console.WriteLine("########## MEMCH #######");
			AH068H_MemUserData memUserData_CHn = _MemCatData.m_MemUserData;
			AH068H_MemChData itemCHn = memUserData_CHn.m_MR_CH_AREA[idx];
			System.Console.WriteLine(itemCHn.FormatString());
		}
		
		/// <summary>
		/// Hex dump with par bytes per line. For example, len 5 with par 2 prints "AA BB", "CC DD",
		/// "EE".
		/// </summary>
		private void DumpByte(byte[] buff, int start, int len, int par)
		{
			StringBuilder sb = new StringBuilder();
			for (int i = 0; i < len; ) {
				for (int j = 0; j < par; j++) {
					sb.AppendFormat("{0:X2} ", buff[start+i]);
					i++;
					if (i >= len || start + i >= buff.Length) break;
				}
				sb.AppendLine("");
			}
			Console.WriteLine(sb.ToString());
		}
		
		/// <summary>
		/// The model and spec fields from the last received _last_CatDataJp are written into
		/// _MemCatData itself. Sanitizing and filter conversion then run on a clone, so the held
		/// data keeps its unsanitized values. The plain serialized image is kept in
		/// _sending_MemCatDataBin for verification, and the encoded image is queued.
		/// </summary>
		private void RequestSendMemoryChannelData()
		{
			if (this._last_CatDataJp != null) {
				// Each model string selects an EquipData value. An unrecognized model leaves
				// EquipData as it was, and such a value falls to the last sanitize branch.
				if (this._last_CatDataJp.Model == "0101") {
					_MemCatData.m_MemUserData.EquipData = 361;
				} else if (this._last_CatDataJp.Model == "0010") {
					_MemCatData.m_MemUserData.EquipData = 134;
				} else if (this._last_CatDataJp.Model == "0710") {
					_MemCatData.m_MemUserData.EquipData = 1936;
				}
				_MemCatData.m_MemUserData.m_Spec.P200 = (clsEle_ENUM.ENUM_P200)this._last_CatDataJp.P200;
				_MemCatData.m_MemUserData.m_Spec.EXP = (clsEle_ENUM.ENUM_EXP)this._last_CatDataJp.EXP;
				_MemCatData.m_MemUserData.m_Spec.PWR = (clsEle_ENUM.ENUM_PWR)this._last_CatDataJp.PWR;
				_MemCatData.m_MemUserData.m_Spec.TS = (clsEle_ENUM.ENUM_TS)this._last_CatDataJp.TS;
			}
			var tmp_MemCatData = _MemCatData.CloneData();
			if (_MemCatData.m_MemUserData.EquipData == 134) {
				tmp_MemCatData.m_MemUserData.SanitizeParam(RadioType.FTDX10);
				// For EquipData 134, 1.2 kHz is always listed, and 300 Hz is listed only when
				// channel 0's RfilOption does not use it.
				var type_list134 = new List<clsEle_ENUM.ENUM_RFIL_SETTING>();
				type_list134.Add(clsEle_ENUM.ENUM_RFIL_SETTING.E_1_2kHz);
				if (!(chParam[0].RfilOption.IsUse((int)clsEle_ENUM.ENUM_RFIL_SETTING.E_300Hz))) {
					type_list134.Add(clsEle_ENUM.ENUM_RFIL_SETTING.E_300Hz);
				}
				tmp_MemCatData.m_MemUserData.SpecialConvert_for_SendAH076H(type_list134.ToArray());
			} else if (_MemCatData.m_MemUserData.EquipData == 1936) {
				tmp_MemCatData.m_MemUserData.SanitizeParam(RadioType.FT710);
			} else {	// 361 or invalid value
				tmp_MemCatData.m_MemUserData.SanitizeParam(RadioType.FTDX101);
				// Here each setting is listed only when neither channel 0 nor channel 1 uses it.
				var type_list = new List<clsEle_ENUM.ENUM_RFIL_SETTING>();
				if (!chParam[0].RfilOption.IsUse((int)clsEle_ENUM.ENUM_RFIL_SETTING.E_300Hz)
				 && !chParam[1].RfilOption.IsUse((int)clsEle_ENUM.ENUM_RFIL_SETTING.E_300Hz)) {
					type_list.Add(clsEle_ENUM.ENUM_RFIL_SETTING.E_300Hz);
				}
				if (!chParam[0].RfilOption.IsUse((int)clsEle_ENUM.ENUM_RFIL_SETTING.E_1_2kHz)
				 && !chParam[1].RfilOption.IsUse((int)clsEle_ENUM.ENUM_RFIL_SETTING.E_1_2kHz)) {
					type_list.Add(clsEle_ENUM.ENUM_RFIL_SETTING.E_1_2kHz);
				}
				tmp_MemCatData.m_MemUserData.SpecialConvert_Sanitize(type_list.ToArray());
			}
			
			if (_MemCatData.m_MemUserData.EquipData == 1936) {
				// The image is repacked into the AH080H layout with Rand carried over.
				// ZeroFieldFT710 runs before SetSUM, so the checksum covers the final content, and
				// the image is sent with the V2 command.
				var cat_FT710 = new AH080H_MemCatData();
				cat_FT710.Rand = tmp_MemCatData.Rand;
				cat_FT710.m_MemUserData.ImportFrom_AH068H_MemUserData(tmp_MemCatData.m_MemUserData);
				cat_FT710.m_MemUserData.ZeroFieldFT710();
				cat_FT710.m_MemUserData.SetSUM();
				Console.WriteLine("cat_FT710.m_MemUserData.SUM={0:X2}", cat_FT710.m_MemUserData.SUM);
				
				_sending_MemCatDataBin = cat_FT710.GetData();
				byte[] sendData = cat_FT710.GetEcodeData();
				_catWriteParam.Request(CatDataMemoryChV2.CreateVal(sendData));
			} else {
				tmp_MemCatData.m_MemUserData.SetSUM();
				Console.WriteLine("sending_MemCatData.m_MemUserData.SUM={0:X2}", tmp_MemCatData.m_MemUserData.SUM);
				
				_sending_MemCatDataBin = tmp_MemCatData.GetData();
				byte[] sendData = tmp_MemCatData.GetEcodeData();
				_catWriteParam.Request(CatDataMemoryCh.CreateVal(sendData));
			}
			
			// Only the sending flag is left set, so the next reply is compared rather than loaded.
			isSendingMemoryChannelData = true;
			isGettingMemoryChannelData = false;
			
			byte[] dummy = new byte[0];
			for (int i = 0; i < 300; i++) {		//  2度受け取るから300回送ることにする
				_catWriteParam.Request(dummy);
			}
			
			AlertHold(AlertID.CatPort, true);
			AlertHold(AlertID.CatData, true);
		}
		
		/// <summary>
		/// Clearing the flag makes a later reply skip the loading path. The 4-second sleep blocks
		/// the calling thread.
		/// </summary>
		private void CancelGetMemoryChannelData()
		{
			isGettingMemoryChannelData = false;
			//Require until receive false callback
			System.Threading.Thread.Sleep(4000);
		}
		
		/// <summary>
		/// A reply that arrives later only releases the alert holds and is not verified.
		/// </summary>
		private void CancelSendMemoryChannelData()
		{
			isSendingMemoryChannelData = false;
			//Do Nothing
			// itemCHn and _MemCatData are not changed.
		}
		
		/// <summary>
		/// Example: group number 2 gives "3", a group number of 5 or more gives "PMS", and grouping
		/// off gives "OFF".
		/// </summary>
		private string GetGroupStr(int ch) {
			string str = "PMS";
			if (isGroup) {
				int groupNo = MemGroupTable.GetGroupNo(lastMChItem[ch]);
				if (groupNo < 5) {
					str = (groupNo+1).ToString();
				}
			} else {
				str = "OFF";
			}
			return str;
		}
		
		/// <summary>
		/// Returns true when grouping is off or the mode is not MCh/MChTag. In that case
		/// ChangeMemChGroup does nothing.
		/// </summary>
		private bool IsChangeMemChGroup(int ch) {
			return !isGroup || (mode[ch] != OperationMode.MCh && mode[ch] != OperationMode.MChTag);
		}
		
		/// <summary>
		/// Moves to the first usable channel of the next or previous group, marks it active in the
		/// list, and applies it.
		/// </summary>
		private void ChangeMemChGroup(int ch, bool upper) {
			if (IsChangeMemChGroup(ch)) return;
			
			int idx;
			int groupNo = GetNextGroupNo(lastMChItem.lastGroupNo[ch], upper, out idx);
			
			SetActive(idx);
			SetMemoryChannelListToMch(ch, idx, true);
		}
		
		/// <summary>
		/// Group numbers wrap at both ends. A channel counts as usable only when both GetMR_USE and
		/// GetMR_CLR are true, and each group's range is scanned with its end excluded. A group
		/// with no usable channel is skipped by recursing from it in the same direction.
		/// </summary>
		private int GetNextGroupNo(int baseGroupNo, bool upper, out int idx) {
			int groupNo = baseGroupNo;
			if (upper) {
				groupNo++;
				if (groupNo >= MemGroupTable.MemoryChannelRange.GetLength(0
				)) {
					groupNo = 0;
				}
			} else {
				groupNo--;
				if (groupNo < 0) {
					groupNo = MemGroupTable.MemoryChannelRange.GetLength(0) - 1;
				}
			}
			idx = -1;
			for (int ii = MemGroupTable.MemoryChannelRange[groupNo, 0]; ii < MemGroupTable.MemoryChannelRange[groupNo, 1]; ii++)
			{
				if (! (_MemCatData.m_MemUserData.GetMR_USE(ii))) {
					continue;
				}
				if (! (_MemCatData.m_MemUserData.GetMR_CLR(ii))) {
					continue;
				}
				idx = ii;
				break;
			}
			if (idx < 0) {
				return GetNextGroupNo(groupNo, upper, out idx);
			} else {
				return groupNo;
			}
		}
		
		/// <summary>
		/// Applies channel idx, or the list's active index when useActiveIndex is set. It returns
		/// false and changes nothing when the entry is not VALID.
		/// </summary>
		private bool SetMemoryChannelListNoModeChange(int ch, int idx, bool useActiveIndex)
		{
			if (useActiveIndex) {
				idx = memchListView.ActiveIndex();
			}
			uint idxMem;
			ChParam domParam = _MemCatData.m_MemUserData.GetChParam(idx, out idxMem);
			MemChItem item = _MemCatData.m_MemUserData.GetMemChItem(idx, domParam);
			
			if (item.status != clsEle_ENUM.MemChDataStatus.VALID) {
				return false;
			}

			lastMChItem[ch] = idx;

			OperationMode newMode = mode[ch];
			// A memory-channel mode switches between MCh and MChTag from item.display. When the
			// SPLIT button is on and the radio is the AH080H-format radio, SPLIT is closed first.
			if (newMode == OperationMode.MCh || newMode == OperationMode.MChTag) {
				if (AppToolButtons.SPLIT_Button.ON && modelParam.radio == RadioType.FT710) {
					Split_Clicked();	//	Close SPLIT function
				}
				newMode = (item.display == 0)? OperationMode.MCh: OperationMode.MChTag;
			}
			SetMode(ch, newMode, idx, item.tag);
			
			
			// In Vfo, Qmb and Emg modes, limits and CAT settings are left untouched. PMS backs up
			// its limits, and every other mode resets them.
			switch (mode[ch]) {
			case OperationMode.Vfo:
			case OperationMode.Qmb:
			case OperationMode.Emg:
				return true;
			case OperationMode.Pms:
				ResetLimitDoBackup(ch);
				break;
			default:
				ResetLimit(ch);
				break;
			}
			SetAllCat(ch, domParam, (int)idxMem);
			return true;
		}
	
		/// <summary>
		/// Any open edit is closed first. The list's active item is set before the channel is
		/// applied, because the apply step reads back that active index.
		/// </summary>
		private void ChangeMemCh(int ch, bool upper) {
			memchShareStyle.CloseEdit(true);
			
			int idx = GetNextMemChNo(ch, upper);
			
			SetActive(idx);
			SetMemoryChannelListNoModeChange(ch, idx, true);
		}
		
		/// <summary>
		/// Searches from the current channel within its group, or across all groups when grouping
		/// is off, treating both bounds as inclusive. If nothing is found, it wraps to the far end
		/// and scans back as far as the current channel, which may return the current one. Example:
		/// with usable channels 3 and 7, current 7 and upper true, the scan of 8..last finds
		/// nothing, so the result is 3. The result is -1 when no channel is usable.
		/// </summary>
		private int GetNextMemChNo(int ch, bool upper) {
			int idx = -1;

			int firstChNo, lastChNo;
			if (isGroup) {
				firstChNo = MemGroupTable.MemoryChannelRange[lastMChItem.lastGroupNo[ch], 0];
				lastChNo = MemGroupTable.MemoryChannelRange[lastMChItem.lastGroupNo[ch], 1];
			} else {
				firstChNo = MemGroupTable.MemoryChannelRange[0, 0];
				lastChNo = MemGroupTable.MemoryChannelRange[MemGroupTable.MemoryChannelRange.GetLength(0) - 1, 1];
			}
			
			if (upper) {
				// CH.No++
				for (int ii = lastMChItem[ch] + 1; ii <= lastChNo; ii++) {
					if (! _MemCatData.m_MemUserData.GetMR_USE(ii)) {
						continue;
					}
					if (! _MemCatData.m_MemUserData.GetMR_CLR(ii)) {
						continue;
					}
					
					idx = ii;
					break;
				}
				if (idx < 0) {
					for (int ii = firstChNo; ii <= lastMChItem[ch]; ii++) {
						if (! _MemCatData.m_MemUserData.GetMR_USE(ii)) {
							continue;
						}
						if (! _MemCatData.m_MemUserData.GetMR_CLR(ii)) {
							continue;
						}
						
						idx = ii;
						break;
					}
				}
			} else {
				// CH.No--
				for (int ii = lastMChItem[ch] - 1; ii >= firstChNo; ii--) {
					if (! _MemCatData.m_MemUserData.GetMR_USE(ii)) {
						continue;
					}
					if (! _MemCatData.m_MemUserData.GetMR_CLR(ii)) {
						continue;
					}
					
					idx = ii;
					break;
				}
				if (idx < 0) {
					for (int ii = lastChNo; ii >= lastMChItem[ch]; ii--) {
						if (! _MemCatData.m_MemUserData.GetMR_USE(ii)) {
							continue;
						}
						if (! _MemCatData.m_MemUserData.GetMR_CLR(ii)) {
							continue;
						}
						
						idx = ii;
						break;
					}
				}
			}
			
			return idx;
		}
		
		/// <summary>
		/// Examples: 0 gives "M-01", 98 gives "M-99", 99 gives "M-P1L", 100 gives "M-P1U", and 102
		/// gives "M-P2U".
		/// </summary>
		private string GetMemoryChannelStr(int ch) {
			string memCh;
			if (0 <= lastMChItem[ch] && lastMChItem[ch] < 99) {
				memCh = string.Format("M-{0:00}", lastMChItem[ch] + 1);
			} else {
				int offset = (lastMChItem[ch] - (99));
				if (offset % 2 == 0) {
					memCh = string.Format("M-P{0:0}L", (offset / 2) + 1);
				} else {
					memCh = string.Format("M-P{0:0}U", (offset / 2) + 1);
				}
			}
			return memCh;
		}
		
		/// <summary>
		/// The item is always activated, but the list scrolls only while it is visible.
		/// </summary>
		private void SetActive(int idx) {
			memchListView.Items[idx].Active();
			if (memchListView.Visible) {
				SetScrollPos(idx);
			}
		}
		
		/// <summary>
		/// While isMemChFirst is set, the position is only remembered. Otherwise the list scrolls
		/// now and any pending position is cleared to -1.
		/// </summary>
		private void SetScrollPos(int idx)
		{
			if (isMemChFirst) {
				lastScrollPos = idx;
			} else {
				memchShareStyle.SetScrollPos(idx);
				lastScrollPos = -1;
			}
		}

		/// <summary>
		/// Applies a scroll position stored by the overload above and activates that item again.
		/// </summary>
		private void SetScrollPos()
		{
			if (lastScrollPos >= 0) {
				memchShareStyle.SetScrollPos(lastScrollPos);
				memchListView.Items[lastScrollPos].Active();
			}
		}

		/// <summary>
		/// Whether the popup is open is tracked by the callout's Parent, which is non-null while
		/// shown. It closes on lost focus unless focus moved inside the callout, on Escape when no
		/// select popup was closed first, on the Close button, and when removed from its parent.
		/// </summary>
		private void setup_QmbListPopup(){
			
			QmbListPopup = new QmbListWindow("QmbListPopup");
			QmbListPopup.MinimumSize = QmbListPopup.Size;
			
			QmbListPopup.calloutWindow = CalloutHelper.GenNewNon(QmbListPopup, (QmbListPopup.Width + 2) / 2 - 5);
			QmbListPopup.calloutWindow.LostFocus += new System.EventHandler(delegate {
				if (QmbListPopup.calloutWindow.ContainsFocus) return;	// Mono: クリックした中の項目へフォーカスが移る
				CloseQmbListPopup();
			});
			QmbListPopup.calloutWindow.KeyDown += new System.Windows.Forms.KeyEventHandler(delegate(object so, System.Windows.Forms.KeyEventArgs ea) {
				if (ea.KeyCode == Keys.Escape) {
					if (! CloseSelectQmbPopup()) {
						CloseQmbListPopup();
					}
				}
			});
			QmbListPopup.Close_Button.MouseClick += new System.Windows.Forms.MouseEventHandler(delegate {
				CloseQmbListPopup();
			});
			QmbListPopup.calloutWindow.ParentChanged += new System.EventHandler(delegate {
				if (QmbListPopup.calloutWindow.Parent == null) {
					CloseQmbListPopup();
				}
			});
			
			// Dragging by the title: MouseDown stores the grab point and captures the mouse,
			// MouseMove shifts the callout by the pointer's distance from that point, and losing
			// capture ends the drag.
			QmbListPopup.Title.MouseCaptureChanged += new System.EventHandler(delegate {
				_QmbList_isDrugging = false;
			});
			
			QmbListPopup.Title.MouseMove += new System.Windows.Forms.MouseEventHandler(delegate(object so, System.Windows.Forms.MouseEventArgs ea) {
				if (_QmbList_isDrugging) {
					Point amountOfMovement = ea.Location;
					amountOfMovement.X -= _QmbList_startMouseOffset.X;
					amountOfMovement.Y -= _QmbList_startMouseOffset.Y;
					
					Point pt = QmbListPopup.calloutWindow.Location;
					pt.Offset(amountOfMovement);
					QmbListPopup.calloutWindow.Location = pt;
				}
			});
			
			QmbListPopup.Title.MouseDown += new MouseEventHandler(delegate(object so, MouseEventArgs ea) {
				if (ea.Button != MouseButtons.Left) return;
				_QmbList_startMouseOffset = ea.Location;
				(so as Control).Capture = true;
				_QmbList_isDrugging = true;
			});
			
			// Toggles the popup. Its right edge lines up with the right edge of the channel
			// header, clamped to x ≥ 4, and its top sits just below ctrl. Example: with the
			// header's right edge at 300, a width of 250 gives x 50, while a width of 400 gives
			// -100, which is clamped to 4. QMB focus is disabled on both channels while the popup
			// is open.
			ShowQmbListPopup = delegate(int _ch, Control ctrl) {
				Console.WriteLine("ShowQmbListPopup");
				if (QmbListPopup.calloutWindow.Parent == null) {
					QmbListPopup.Ch = _ch;
					QmbListPopup.InitialSetting();
					KamePanel topLayer = TopLevel_Ground.GetTopLevelLayer();
					System.Drawing.Point pt0 = topLayer.PointToScreen(Point.Empty);
					System.Drawing.Point pt = ctrl.PointToScreen(new Point(-pt0.X,-pt0.Y));
					System.Drawing.Size  sz = ctrl.Size;
					var frm_ch = ChWindow_G2_3[_ch].ChHeader1_G3_1;
					var pt1 = ChWindow_G2_3[_ch].ChHeader1_G3_1.PointToScreen(new Point(-pt0.X,-pt0.Y));
					pt1.X += frm_ch.Width;
					
					topLayer.Controls.Add(QmbListPopup.calloutWindow);
					QmbListPopup.calloutWindow.BringToFront();
					
					Global.ActivePopup = QmbListPopup.calloutWindow;
					int offset_X = pt1.X - QmbListPopup.calloutWindow.Width;
					if (offset_X < 4) offset_X = 4;
					QmbListPopup.calloutWindow.Location = new System.Drawing.Point(
						offset_X,
						pt.Y + ctrl.Height);
					
					CloseFuncPopup(_ch);
					ChangeQmbFocusAllow(0, false);
					ChangeQmbFocusAllow(1, false);
					
					QmbListPopup.calloutWindow.Focus();
				} else {
					CloseQmbListPopup();
				}
			};
			
			// Does nothing when already closed. Otherwise it detaches the callout, closes the
			// function popup for the popup's channel, and re-enables QMB focus on both channels.
			CloseQmbListPopup = delegate {
				if (QmbListPopup.calloutWindow.Parent != null) {
					QmbListPopup.calloutWindow.Parent = null;
					// DO NOT use Controls.Remove (Controls.Contains == true)
					CloseFuncPopup(QmbListPopup.Ch);
					ChangeQmbFocusAllow(0, true);
					ChangeQmbFocusAllow(1, true);
				}
			};
			
			AddQmbListItem = delegate(QmbDataItem item) {
				QmbListPopup.AddQmbListItem(item);
			};
			setup_QmbListPopupEvent();
		}

		/// <summary>
		/// Each QMB record button selects its record on mouse down, and the channel and delete
		/// buttons are routed to the popup's own handlers.
		/// </summary>
		private void setup_QmbListPopupEvent(){
			
			foreach(var btn in QmbListPopup.QmbListButton) {
				btn.MouseDown += new System.Windows.Forms.MouseEventHandler(QmbListPopup.ClickQmbRecord);
			}
			
			QmbListPopup.ChButton.MouseDown += new System.Windows.Forms.MouseEventHandler(QmbListPopup.ChangeCh);
			QmbListPopup.DeleteButton.MouseDown += new System.Windows.Forms.MouseEventHandler(QmbListPopup.DeleteCh);
		}
	}
}
