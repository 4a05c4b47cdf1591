/*
 * Handles one channel's front-panel actions and moves data between that panel and the
 * memory-channel list. The actions are the filter buttons (SHIFT, WIDTH, NOTCH, CONT), the gain,
 * frequency and span steps, and the mode toggles. Every handler takes a channel index ch, which
 * selects that channel's entries in the per-channel arrays (FilterButtons, chParam, theFreq,
 * ChWindow_G2_3, lastMChItem, mode). Filter handlers first reject a disabled button with an error
 * beep. Otherwise they update the button and the shape area, queue CAT writes on _catWriteParam,
 * beep, and may show the value popup. Memory handlers read or write _MemCatData.m_MemUserData,
 * refresh the list row and the button status, then switch the channel's mode through SetMode and
 * push the stored parameters with SetAllCat. The many memChList_* handlers, keyed by list
 * visibility, button mode, click or long press, and current operation mode, mostly delegate to a
 * few shared helpers.
 */
using System.Windows.Forms;
using System.Management;
using System.Timers;
using NAudio;
using NAudio.Wave;

namespace ZalsaRen {
	internal partial class frmTopMain : Form {


	//#region VariableSet
	//#region Constant

	//#endregion Constant

	//#region ClassVariable
	private LastMChItem lastMChItem;

	//#endregion ClassVariable

	//#region Variable
	public BandDataItem[] vfoBandData;
	/// <summary>
	/// VFO A/B selection passed to BandDataItem.SetAllCat whenever stored parameters are pushed to
	/// the radio.
	/// </summary>
	private VfoAB _vfoAB;
	/// <summary>
	/// One timer per channel; it is handed to ShowFilterViewPopup together with that channel's
	/// callout window when NOTCH or CONT turns on.
	/// </summary>
	private System.Windows.Forms.Timer[] filterviewpopup_timer;

	// for Filter Popup表示
	private WellavioBasicBox[] FilterPopup_calloutWindow;
	/// <summary>
	/// Indexed by channel; supplies the SHIFT, WIDTH, NOTCH and CONT buttons used by the select
	/// handlers below.
	/// </summary>
	private MyFilterButtons[] FilterButtons;

	// Class
	private FreqFormat2[] theFreq;
	//#endregion Variable

	//#endregion VariableSet

	//#region FilterButtons
	//shiftSelect
	private void shiftSelect(int ch) {
		// Toggles SHIFT for the channel, and the filter shape area follows the button's new ACT
		// value.
		Y6ActButton shiftButton = FilterButtons[ch].SHIFT_Button;
		shiftButton.Focus();
		// Error時を考慮
		if (shiftButton.DIS) {
			// A disabled button only gives the error beep; ACT and the shape area stay unchanged.
			PlaySoundAsync(Beep.Error);
			return;
		}

		// BlueButton_StateChange is called while ACT still holds the value it had before this
		// press.
		ChWindow_G2_3[ch].ChOpeWindow_G1.FilterArea_G4.BlueButton_StateChange(shiftButton);
		shiftButton.ACT = !shiftButton.ACT;
		shiftButton.Invalidate();
		// Mirrors the flipped ACT into the shape area so the filter drawing matches the button.
		ChWindow_G2_3[ch].ChOpeWindow_G1.FilterArea_G4.ShapeArea_G2_1_2.SHIFT_act = shiftButton.ACT;
		PlaySoundAsync(Beep.Normal);
	}

	//widthSelect
	private void widthSelect(int ch) {
		// Same sequence as shiftSelect, applied to the WIDTH button and WIDTH_act.
		Y6ActButton widthButton = FilterButtons[ch].WIDTH_Button;

		widthButton.Focus();
		// Error時を考慮
		if (widthButton.DIS) {
			PlaySoundAsync(Beep.Error);
			return;
		}


		ChWindow_G2_3[ch].ChOpeWindow_G1.FilterArea_G4.BlueButton_StateChange(widthButton);
		widthButton.ACT = !widthButton.ACT;
		widthButton.Invalidate();
		ChWindow_G2_3[ch].ChOpeWindow_G1.FilterArea_G4.ShapeArea_G2_1_2.WIDTH_act = widthButton.ACT;
		PlaySoundAsync(Beep.Normal);
	}


	//rfilToggleChange
	private void rfilToggleChange(int ch) {
		// Unlike the filter buttons, the beep plays before the change and there is no disabled
		// check.
		PlaySoundAsync(Beep.Normal);
		// The current rfil minus one is given to GetNextUse as the current position, and the
		// returned value is applied through RFIL_Selected_Local.
		int rfil = chParam[ch].RfilOption.GetNextUse(chParam[ch].rfil - 1);
		RFIL_Selected_Local(ch, rfil);
	}

	//notchSelect
	private void notchSelect(int ch) {
		Y6ActButton notchButton = FilterButtons[ch].NOTCH_Button;
		notchButton.Focus();
		if (notchButton.DIS) {
			PlaySoundAsync(Beep.Error);
			return;
		}

		// The branch is chosen from the shape area's NOTCH_act, read before
		// BlueButton_StateChange, not from the button's ACT.
		bool notchButtonEnable = ChWindow_G2_3[ch].ChOpeWindow_G1.FilterArea_G4.ShapeArea_G2_1_2.NOTCH_act;
		ChWindow_G2_3[ch].ChOpeWindow_G1.FilterArea_G4.BlueButton_StateChange(notchButton);
		if (notchButtonEnable == false) {
			// OFF -> ON
			notchButton.ACT = true;
			// The CAT write of NOTCH 1 below happens only when the button's ON is false; if ON is
			// already true, only the local flags are set.
			ChWindow_G2_3[ch].ChOpeWindow_G1.FilterArea_G4.ShapeArea_G2_1_2.NOTCH_act = notchButton.ACT;

			if (notchButton.ON == false) {
				// NOTCH ON
				_catWriteParam.Request(CatDataNOTCH.CreateVal(ch, 1));
				ResetQmbSelectMode(ch);
			}
		}
		else {
			// ON -> OFF
			if (notchButton.ON) {
				// OFF
				notchButton.ACT = false;
				// This branch runs when the shape shows NOTCH active and ON is true: both ACT and
				// NOTCH_act are cleared, and NOTCH 0 is requested.
				ChWindow_G2_3[ch].ChOpeWindow_G1.FilterArea_G4.ShapeArea_G2_1_2.NOTCH_act = notchButton.ACT;
				_catWriteParam.Request(CatDataNOTCH.CreateVal(ch, 0));
				ResetQmbSelectMode(ch);
			}
			else {
				// ON
				ChWindow_G2_3[ch].ChOpeWindow_G1.FilterArea_G4.ShapeArea_G2_1_2.NOTCH_act = true;
				// Here the shape was active but ON was false, so NOTCH 1 is requested and ACT is
				// left as it was.
				_catWriteParam.Request(CatDataNOTCH.CreateVal(ch, 1));
				ResetQmbSelectMode(ch);
			}
		}
		PlaySoundAsync(Beep.Normal);

		// The popup appears only if ACT ended up true. The NOTCH index is converted by
		// clsNOTCH.IndexToVal and right-aligned to five characters, for example 800 becomes "
		// 800Hz".
		if (notchButton.ACT) {
			FilterShapeArea2 shape = ChWindow_G2_3[ch].ChOpeWindow_G1.FilterArea_G4.ShapeArea_G2_1_2;
			ShowFilterViewPopup(ch, shape, FilterPopup_calloutWindow[ch], filterviewpopup_timer[ch]);
			SetFilterViewPopupText(ch, "f", string.Format("{0,5}", clsNOTCH.IndexToVal(shape.NOTCH)) + "Hz");
		}

		// Repaints after all state changes, so the drawn button reflects the final ACT.
		notchButton.Invalidate();
	}


	//contSelect
	private void contSelect(int ch) {
		Y6ActButton contButton = FilterButtons[ch].CONT_Button;
		contButton.Focus();
		if (contButton.DIS) {
			PlaySoundAsync(Beep.Error);
			return;
		}

		// Mirrors notchSelect, using CONT_act as the deciding flag.
		bool contButtonEnable = ChWindow_G2_3[ch].ChOpeWindow_G1.FilterArea_G4.ShapeArea_G2_1_2.CONT_act;
		ChWindow_G2_3[ch].ChOpeWindow_G1.FilterArea_G4.BlueButton_StateChange(contButton);
		if (contButtonEnable == false) {
			// OFF -> ON
			contButton.ACT = true;
			ChWindow_G2_3[ch].ChOpeWindow_G1.FilterArea_G4.ShapeArea_G2_1_2.CONT_act = contButton.ACT;

			if (contButton.ON == false) {
				// CONT ON
				_catWriteParam.Request(CatDataCONT_APF.CreateVal(ch, 2, 0));
				_catWriteParam.Request(CatDataCONT_APF.CreateVal(ch, 0, 1));
				ResetQmbSelectMode(ch);
			}
		}
		else {
			// ON -> OFF
			if (contButton.ON) {
				// OFF
				contButton.ACT = false;
				ChWindow_G2_3[ch].ChOpeWindow_G1.FilterArea_G4.ShapeArea_G2_1_2.CONT_act = contButton.ACT;
				// Turning CONT off sends the single request (0, 0).
				_catWriteParam.Request(CatDataCONT_APF.CreateVal(ch, 0, 0));
				ResetQmbSelectMode(ch);
			}
			else {
				// ON
				ChWindow_G2_3[ch].ChOpeWindow_G1.FilterArea_G4.ShapeArea_G2_1_2.CONT_act = true;
				_catWriteParam.Request(CatDataCONT_APF.CreateVal(ch, 2, 0));
				_catWriteParam.Request(CatDataCONT_APF.CreateVal(ch, 0, 1));
				ResetQmbSelectMode(ch);
			}
		}
		PlaySoundAsync(Beep.Normal);

		if (contButton.ACT) {
			FilterShapeArea2 shape = ChWindow_G2_3[ch].ChOpeWindow_G1.FilterArea_G4.ShapeArea_G2_1_2;
			ShowFilterViewPopup(ch, shape, FilterPopup_calloutWindow[ch], filterviewpopup_timer[ch]);
			// Labelled "g" rather than the "f" used for NOTCH; the value comes from
			// clsCONT.IndexToVal(shape.CONT).
			SetFilterViewPopupText(ch, "g", string.Format("{0,5}", clsCONT.IndexToVal(shape.CONT)) + "Hz");
		}
		contButton.Invalidate();
	}

	//#endregion FilterButtons

	//GAIN
	private void gainUpDown(int ch, bool up) {
		// Steps the gain by one and clamps it to 0..100. For example, 100 stepped up gives 101,
		// which is clamped back to 100.
		int actIndex = chParam[ch].gain_volume;
		actIndex += (up == true ? 1 : -1);
		if (actIndex < 0) {
			actIndex = 0;
		}
		else if (100 < actIndex) {
			actIndex = 100;
		}
		// Mute is cleared only when the value really changed, so pressing up at 100 or down at 0
		// leaves a muted channel muted.
		if (chParam[ch].gain_volume != actIndex) {
			// Update
			chParam[ch].gain_mute = false;
		}
		chParam[ch].gain_volume = actIndex;
		ChWindow_G2_3[ch].ChOpeWindow_G1.FilterArea_G4.SliderArea_G1_2.GainSlider.Current = chParam[ch].gain_volume;
		ChWindow_G2_3[ch].ChOpeWindow_G1.FilterArea_G4.SliderArea_G1_2.GainSlider.DoDraw();
		ChWindow_G2_3[ch].ChOpeWindow_G1.FilterArea_G4.SliderArea_G1_2.GainVolume(
			chParam[ch].gain_volume,
			chParam[ch].gain_mute);
		speakerIconChange(ch, chParam[ch].gain_volume, chParam[ch].gain_mute);

		// A muted channel gets volume 0. Otherwise the 0..100 gain indexes _volumeList, which
		// therefore needs at least 101 entries.
		if (chParam[ch].gain_mute) {
			Audio_Volume[ch] = 0;
		}
		else {
			Audio_Volume[ch] = (float)_volumeList[chParam[ch].gain_volume];
		}
	}



	//FREQ
	private void freqUpDown(int ch, bool up) {
		int span = chParam[ch].span;
		// A span whose FreqWidth is zero or negative ignores the step entirely, with no beep.
		int spanFreq = SpanClass.FreqWidth(span);
		if (spanFreq > 0) {
			// Only high widthインクリメント
			AddValueSpecial(
				ch,
				ChWindow_G2_3[ch].ChOpeWindow_G1.FreqCaption,
				AFreqCtrl.FiledID.HZ3,
				up ? 1 : -1);

			// Reached only after AddValueSpecial has stepped the HZ3 field by +1 or -1.
			PlaySoundAsync(Beep.Normal);
		}
	}

	//SPAN (down = true)
	private void spanUpDown(int ch, bool up) {
		// Here up=true adds one to span. The result is clamped to 0..9: for example, 9 stepped up
		// gives 10, then 9, and Span_Selected is still called with 9 and still beeps.
		int span = chParam[ch].span;
		if (up) {
			span += 1;
		}
		else {
			span -= 1;
		}

		if (span < 0) {
			span = 0;
		}
		else if (9 < span) {
			span = 9;
		}

		PlaySoundAsync(Beep.Normal);
		Span_Selected(ch, span);
	}

	//SSB/LSBLocal
	private void ssbToggleChange(int ch) {
		PlaySoundAsync(Beep.Normal);
		// select_mode 0 switches to 1, and any other mode switches to 0, so pressing this from CW
		// or AM also lands on 0.
		if (chParam[ch].select_mode == 0) {
			// USB 
			Mode_Selected_Local(ch, 1);
		}
		else {
			// LSB
			Mode_Selected_Local(ch, 0);
		}
	}

	//CW Normal/Reverse
	private void cwToggleChange(int ch) {
		PlaySoundAsync(Beep.Normal);
		// select_mode 2 switches to 3, and any other mode switches to 2.
		if (chParam[ch].select_mode == 2) {
			// CW
			Mode_Selected_Local(ch, 3);
		}
		else {
			// CW-R
			Mode_Selected_Local(ch, 2);
		}
	}

	private void amSelect(int ch) {
		PlaySoundAsync(Beep.Normal);
		// Always selects mode 4, with no check of the current mode.
		Mode_Selected_Local(ch, 4);
	}
	private void fmSelect(int ch) {
		PlaySoundAsync(Beep.Normal);
		// Always selects mode 6.
		Mode_Selected_Local(ch, 6);
	}


	/// <summary>
	/// Group flag shown in the memory-list title; it is kept here so the parameterless SetGroup can
	/// reapply it.
	/// </summary>
	private bool isGroup {
		get;
		set;
	}
	/// <summary>
	/// Stores the channel's current panel parameters and frequency into a memory slot. The slot is
	/// the list's active row, or lastMChItem[ch] when useLastChItem is set, in which case that row
	/// also becomes active. It always returns true.
	/// </summary>
	private bool SetPanelDataToMemoryChannel(int ch, bool useLastChItem) {
		int activeIndex = memchListView.ActiveIndex();
		if (useLastChItem) {
			activeIndex = lastMChItem[ch];
			SetActive(activeIndex);
		}
		// The frequency is stored as uint, cast from theFreq's DataValue.
		_MemCatData.m_MemUserData.SetChParam(activeIndex, chParam[ch], (uint)theFreq[ch].DataValue);

		// ChItemデータを登録する
		MemChItem item = new MemChItem(activeIndex, clsEle_ENUM.MemChDataStatus.VALID);
		item.freq = theFreq[ch].DataValue;
		item.mode = (Mode)chParam[ch].select_mode;
		// Mode
		_MemCatData.m_MemUserData.SetMemChItem(activeIndex, item, chParam[ch]);
		// Refreshes the visible row and the button state from the same item that was stored.
		memchListView.Items[activeIndex].SetItemData(item);
		SetButtonStatus(item);
		// Makes this slot the channel's most recent memory channel, which memChList_Show and the
		// mode-change handlers use later.
		lastMChItem[ch] = activeIndex;
		return true;
	}
	/// <summary>
	/// Loads a memory slot into the channel as VFO data. idx is ignored when useActiveIndex is
	/// true.
	/// </summary>
	private bool SetMemoryChannelListToVfo(int ch, int idx, bool useActiveIndex) {
		// On FT710 with SPLIT on, Split_Clicked runs before the slot is checked, so the split
		// toggle happens even if the slot turns out invalid.
		if (AppToolButtons.SPLIT_Button.ON && modelParam.radio == RadioType.FT710) {
			Split_Clicked();
		}

		if (useActiveIndex) idx = memchListView.ActiveIndex();
		uint freq = 0;
		ChParam chParam = _MemCatData.m_MemUserData.GetChParam(idx, out freq);
		MemChItem item = _MemCatData.m_MemUserData.GetMemChItem(idx, chParam);
		// A slot that is not VALID returns false before the mode, limits or CAT are touched.
		if (item.status != clsEle_ENUM.MemChDataStatus.VALID) return false;

		// SetMode must come before SetAllCat. If the channel was in VFO it stays there; otherwise
		// leaving memory mode does not save VFO data.
		SetMode(ch, OperationMode.Vfo, 0, "");
		ResetLimit(ch);
		SetAllCat(ch, chParam, (int)freq);
		return true;
	}
	/// <summary>
	/// Recalls a memory slot into memory-channel mode. The item's display setting picks M or MTag,
	/// and the tag is passed for display.
	/// </summary>
	private bool SetMemoryChannelListToMch(int ch, int idx, bool useActiveIndex) {
		if (AppToolButtons.SPLIT_Button.ON && modelParam.radio == RadioType.FT710) {
			Split_Clicked();    // Split OFF
		}


		if (useActiveIndex) idx = memchListView.ActiveIndex();
		uint freq = 0;
		ChParam chParam = _MemCatData.m_MemUserData.GetChParam(idx, out freq);
		MemChItem item = _MemCatData.m_MemUserData.GetMemChItem(idx, chParam);
		if (item.status != clsEle_ENUM.MemChDataStatus.VALID) return false;

		// lastMChItem is updated before SetMode so later list actions point at this slot.
		lastMChItem[ch] = idx;
		SetMode(ch, (item.display == MemChItem.disENUM.M) ? OperationMode.M : OperationMode.MTag, idx, item.tag);
		ResetLimit(ch);
		SetAllCat(ch, chParam, (int)freq);
		return true;
	}
	/// <summary>
	/// Same as SetMemoryChannelListToMch but enters MT mode, and has no FT710 split handling.
	/// </summary>
	private bool SetMemoryChannelListToMT(int ch, int idx, bool useActiveIndex) {
		if (useActiveIndex) idx = memchListView.ActiveIndex();
		uint freq = 0;
		ChParam chParam = _MemCatData.m_MemUserData.GetChParam(idx, out freq);
		MemChItem item = _MemCatData.m_MemUserData.GetMemChItem(idx, chParam);
		if (item.status != clsEle_ENUM.MemChDataStatus.VALID) return false;

		lastMChItem[ch] = idx;
		SetMode(ch, OperationMode.MT, idx, item.tag);
		ResetLimit(ch);
		SetAllCat(ch, chParam, (int)freq);
		return true;
	}
	private void ResetLimit(int ch) {
		// Clears the limits both in the frequency formatter (with false) and in the per-channel
		// FreqLimit singleton, keeping the two consistent.
		theFreq[ch].ResetLimit(false);
		FreqLimit.Instance[ch].ResetLimit();
	}
	private void ResetLimitDoBackup(int ch) {
		// Passes true to the formatter only; the FreqLimit singleton is left as it is.
		theFreq[ch].ResetLimit(true);
	}
	private void SetLimit(int ch, int max, int min) {
		// Writes the same max and min to both limit holders so they agree.
		theFreq[ch].SetLimit(max, min);
		FreqLimit.Instance[ch].SetLimit(max, min);
	}

	/// <summary>
	/// Marks the active slot unused, then rereads it so the row and buttons show its erased state.
	/// </summary>
	private bool EraseMemoryChannelList() {
		int idx = memchListView.ActiveIndex();
		uint freq = 0;
		_MemCatData.m_MemUserData.SetMR_USE(idx, false);
		ChParam chParam = _MemCatData.m_MemUserData.GetChParam(idx, out freq);
		MemChItem item = _MemCatData.m_MemUserData.GetMemChItem(idx, chParam);
		memchListView.Items[idx].SetItemData(item);
		SetButtonStatus(item);
		// Both channels are checked, because either may have this slot as its last memory channel.
		ResetMemoryChannel(0, idx);
		ResetMemoryChannel(1, idx);
		return true;
	}

	private void ResetMemoryChannel(int ch, int idx) {
		// Only a channel whose last memory channel is the erased slot is affected. In M, MTag or
		// Pms mode it moves to slot 0; otherwise only lastMChItem is reset to 0.
		if (idx == lastMChItem[ch]) {
			OperationMode mode = this.mode[ch];
			if ((mode == OperationMode.M) || (mode == OperationMode.MTag) || (mode == OperationMode.Pms)) {
				// If slot 0 is not VALID, this returns false before mode or lastMChItem change.
				SetMemoryChannelListToMch(ch, 0, false);
			}
			else {
				lastMChItem[ch] = 0;
			}
		}
	}

	private bool RestoreMemoryChannelList() {
		int idx = memchListView.ActiveIndex();
		uint freq = 0;
		ChParam chParam = _MemCatData.m_MemUserData.GetChParam(idx, out freq);
		MemChItem item = _MemCatData.m_MemUserData.GetMemChItem(idx, chParam);
		// A slot in DELETE state has its use and clear flags set back on and is reread. Any other
		// slot is overwritten with default parameters and marked VALID.
		if (item.status == clsEle_ENUM.MemChDataStatus.DELETE) {
			_MemCatData.m_MemUserData.SetMR_USE(idx, true);
			_MemCatData.m_MemUserData.SetMR_CLR(idx, true);
			chParam = _MemCatData.m_MemUserData.GetChParam(idx, out freq);
			item = _MemCatData.m_MemUserData.GetMemChItem(idx, chParam);
			memchListView.Items[idx].SetItemData(item);
		}
		else {
			chParam = GetDefaultChParam();
			item = new MemChItem(idx, clsEle_ENUM.MemChDataStatus.VALID);
			_MemCatData.m_MemUserData.SetMemChItem(idx, item, chParam);
			memchListView.Items[idx].SetItemData(item);
		}
		SetButtonStatus(item);
		return true;
	}
	private bool AllMemoryClearChannelList() {
		// Defaults are applied first, so the 117 rows refreshed below (indices 0..116) read the
		// cleared data; the list must hold at least that many items.
		SetDefaultParameter();
		ChParam chParam;
		MemChItem item;
		AH068H_MemUserData mUD = _MemCatData.m_MemUserData;
		for (int index = 0; index < 117; index++) {
			chParam = null;
			item = GetMemChItem(index, out chParam);
			memchListView.Items[index].SetItemData(item);
		}
		// Both channels' last memory channel and the active row go back to 0.
		lastMChItem[0] = 0;
		lastMChItem[1] = 0;
		SetActive(0);

		item = GetMemChItem(0, out chParam);
		SetGroup();

		// 最終的に現在表示されているものをアクティブとする
		SetButtonStatus(item);
		// Each of the two channels that is in a memory-type mode (anything but Qmb or Vfo) is
		// returned to VFO and its saved VFO data restored.
		for (int ch = 0; ch < 2; ch++) {
			if ((mode[ch] != OperationMode.Qmb) && (mode[ch] != OperationMode.Vfo)) {
				ResetQmbSelectMode(ch, true);
				RestoreVfoData(ch);
			}
		}
		return true;
	}
	private void SetAllCat(int ch, ChParam chParam, int freq) {
		// The frequency is applied locally before the band item is built and sent.
		_Freq_Local(ch, freq);
		BandDataItem item = new BandDataItem(chParam, freq);

		// Only channel 1 on FTDX10 or FT710 passes false for the two flags covered by the comment
		// below; every other case passes true for both.
		if (ch == 1) {
			if (modelParam.radio == RadioType.FTDX10 || modelParam.radio == RadioType.FT710) {
				// FT_DX10はとりあえずプリアンプ、アテネータのオートがうまくいかなく不具合を発生するので
				// プリアンプ、アテネータはマニュアルセットしないようにする
				item.SetAllCat(ch, _catWriteParam, false, false, _vfoAB, false);
			}
			else {
				item.SetAllCat(ch, _catWriteParam, true, true, _vfoAB, false);
			}
		}
		else {
			item.SetAllCat(ch, _catWriteParam, true, true, _vfoAB, false);
		}
		// Records the pushed item for later restoration.
		SetRestoreBandItem(ch, item);
	}
	private void SaveVfoBandData(int ch) {
		// Snapshot of the channel's VFO parameters and frequency; SetMode takes it when the
		// channel leaves VFO mode.
		vfoBandData[ch] = new BandDataItem(chParam[ch], theFreq[ch].DataValue);
	}

	private void memChList_ChangeMChMode(int ch) {
		SetMemoryChannelListToMch(ch, lastMChItem[ch], false);
	}
	public void SetGroup(bool _isGroup) {
		isGroup = _isGroup;
		// The null check lets the flag be set before the memory-list window and view exist; the
		// title is then updated later by another SetGroup call.
		if ((memchListWindow != null) && (memchListView != null)) {
			memchListWindow.SetTitle(isGroup, memchListView.ActiveIndex());
		}
	}
	private void SetGroup() {
		SetGroup(isGroup);
	}
	/// <summary>
	/// Retitles for a given index without changing isGroup.
	/// </summary>
	private void SetGroup(int idx) {
		if ((memchListWindow != null) && (memchListView != null)) {
			memchListWindow.SetTitle(isGroup, idx);
		}
	}
	private void memChList_Show(int ch) {
		// Does nothing if the list is already visible. Otherwise it scrolls to and activates the
		// channel's last memory slot before showing the list.
		if (memchListFrm.Visible == false) {
			SetScrollPos(lastMChItem[ch]);
			memchListView.Items[lastMChItem[ch]].Active();
			// An ini Debug/MchWindow value of 1 shows the list without an owner; otherwise this
			// form owns it, so it stays above this form.
			bool debug = Global.theIniFile.GetPrivateProfileInt("Debug", "MchWindow", 0) == 1;
			if (debug) {
				memchListFrm.Show();
			}
			else {
				memchListFrm.Show(this);
			}
		}
	}
	private void memChList_Hide() {
		if (memchListFrm.Visible) {
			memchListFrm.Hide();
		}
	}
	/// <summary>
	/// Returns 1 while the memory list is visible and 0 otherwise.
	/// </summary>
	private int GetActionIndexFromMemChListVisible() {
		// Visible   判定
		int i = 0;
		if (memchListFrm.Visible) {
			i = 1;
		}
		return i;
	}

	private void SetMode(int ch, OperationMode mode, int addValue, string tag) {
		// The VFO snapshot must be taken before this.mode is overwritten; after that the check
		// could no longer see that the channel was in VFO.
		if (this.mode[ch] == OperationMode.Vfo && mode != OperationMode.Vfo) {
			SaveVfoBandData(ch);
		}
		this.mode[ch] = mode;
		ChWindow_G2_3[ch].ChOpeWindow_G1.SetMode(this.mode[ch], tag, addValue);
		// Channel 1 also drives the sub-frequency window.
		if (ch == 1) {
			_SubFreqWindow.SetMode(this.mode[ch], tag, addValue);
		}
		SetGroup();
		SetFunctionMemoryChannel(ch);
	}

	//#region toolButtonMemCh
	private void memChList_Action_RestoreVfo(int ch) {
		// Shared by every Qmb handler below, which first calls this and then delegates to the
		// corresponding Vfo handler.
		ResetQmbSelectMode(ch, true);
	}

	//--------<VfoMode>-------- 
	private void memChList_Displayed_VM_Click_Action_Vfo(int ch) {
		// With the list shown, a VM click only hides it, whatever the mode.
		memChList_Hide();
	}
	private void memChList_Displayed_VM_Click_Action_Qmb(int ch) {
		memChList_Action_RestoreVfo(ch);
		memChList_Displayed_VM_Click_Action_Vfo(ch);
	}
	private void memChList_Displayed_VM_Click_Action_MCh(int ch) {
		memChList_Hide();
	}
	private void memChList_Displayed_VM_Click_Action_MChTag(int ch) {
		memChList_Displayed_VM_Click_Action_MCh(ch);
	}
	private void memChList_Displayed_VM_Click_Action_MT(int ch) {
		memChList_Displayed_VM_Click_Action_MCh(ch);
	}
	private void memChList_Displayed_VM_Click_Action_Pms(int ch) {
		memChList_Displayed_VM_Click_Action_MCh(ch);
	}
	private void memChList_Displayed_VM_Click_Action_Emg(int ch) {
		memChList_Displayed_VM_Click_Action_MCh(ch);
	}


	private void memChList_Not_Displayed_VM_Click_Action_Vfo(int ch) {
		// With the list hidden, a VM click from VFO recalls the channel's last memory slot in M or
		// MTag mode.
		memChList_ChangeMChMode(ch);
	}
	private void memChList_Not_Displayed_VM_Click_Action_Qmb(int ch) {
		memChList_Action_RestoreVfo(ch);
		memChList_Not_Displayed_VM_Click_Action_Vfo(ch);
	}
	private void memChList_Not_Displayed_VM_Click_Action_MCh(int ch) {
		// From memory-type modes (MCh, MChTag, Emg), a hidden-list VM click returns to VFO and
		// restores its saved data.
		ResetQmbSelectMode(ch, true);
		RestoreVfoData(ch);
	}
	private void memChList_Not_Displayed_VM_Click_Action_MChTag(int ch) {
		memChList_Not_Displayed_VM_Click_Action_MCh(ch);
	}
	private void memChList_Not_Displayed_VM_Click_Action_MT(int ch) {
		// MT and Pms instead go to the last memory slot in M or MTag mode.
		memChList_ChangeMChMode(ch);
	}
	private void memChList_Not_Displayed_VM_Click_Action_Pms(int ch) {
		memChList_Not_Displayed_VM_Click_Action_MT(ch);
	}
	private void memChList_Not_Displayed_VM_Click_Action_Emg(int ch) {
		memChList_Not_Displayed_VM_Click_Action_MCh(ch);
	}

	//--------<V-M Mode>-------- 
	private void memChList_Displayed_V_M_Click_Action_Vfo(int ch) {
		// In V-M mode a click only toggles list visibility: a shown list is hidden and a hidden
		// list is shown.
		memChList_Hide();
	}
	private void memChList_Displayed_V_M_Click_Action_Qmb(int ch) {
		memChList_Action_RestoreVfo(ch);
		memChList_Displayed_V_M_Click_Action_Vfo(ch);
	}
	private void memChList_Displayed_V_M_Click_Action_MCh(int ch) {
		memChList_Hide();
	}
	private void memChList_Displayed_V_M_Click_Action_MChTag(int ch) {
		memChList_Displayed_V_M_Click_Action_MCh(ch);
	}
	private void memChList_Displayed_V_M_Click_Action_MT(int ch) {
		memChList_Displayed_V_M_Click_Action_MCh(ch);
	}
	private void memChList_Displayed_V_M_Click_Action_Pms(int ch) {
		memChList_Displayed_V_M_Click_Action_MCh(ch);
	}
	private void memChList_Displayed_V_M_Click_Action_Emg(int ch) {
		memChList_Displayed_V_M_Click_Action_MCh(ch);
	}
	private void memChList_Not_Displayed_V_M_Click_Action_Vfo(int ch) {
		memChList_Show(ch);
	}
	private void memChList_Not_Displayed_V_M_Click_Action_Qmb(int ch) {
		memChList_Action_RestoreVfo(ch);
		memChList_Not_Displayed_V_M_Click_Action_Vfo(ch);
	}
	private void memChList_Not_Displayed_V_M_Click_Action_MCh(int ch) {
		memChList_Show(ch);
	}
	private void memChList_Not_Displayed_V_M_Click_Action_MChTag(int ch) {
		memChList_Not_Displayed_V_M_Click_Action_MCh(ch);
	}
	private void memChList_Not_Displayed_V_M_Click_Action_MT(int ch) {
		memChList_Show(ch);
	}
	private void memChList_Not_Displayed_V_M_Click_Action_Pms(int ch) {
		memChList_Not_Displayed_V_M_Click_Action_MT(ch);
	}
	private void memChList_Not_Displayed_V_M_Click_Action_Emg(int ch) {
		memChList_Not_Displayed_V_M_Click_Action_MCh(ch);
	}


	//--------<M-V Mode>-------- 
	private void memChList_Displayed_M_V_Click_Action_Vfo(int ch) {
		// With the list shown, an M-V click copies the active slot into VFO if it is VALID,
		// otherwise returns to VFO; the list is hidden either way.
		ChParam chParam;
		MemChItem item = GetMemChItem(memchListView.ActiveIndex(), out chParam);
		if (item.status == clsEle_ENUM.MemChDataStatus.VALID) {
			SetMemoryChannelListToVfo(ch, -1, true);
		}
		else {
			ResetQmbSelectMode(ch, true);
		}
		memChList_Hide();
	}
	private void memChList_Displayed_M_V_Click_Action_Qmb(int ch) {
		memChList_Action_RestoreVfo(ch);
		memChList_Displayed_M_V_Click_Action_Vfo(ch);
	}
	private void memChList_Displayed_M_V_Click_Action_MCh(int ch) {
		ChParam chParam;
		MemChItem item = GetMemChItem(memchListView.ActiveIndex(), out chParam);
		if (item.status == clsEle_ENUM.MemChDataStatus.VALID) {
			SetMemoryChannelListToVfo(ch, -1, true);
		}
		else {
			ResetQmbSelectMode(ch, true);
		}
		memChList_Hide();
	}
	private void memChList_Displayed_M_V_Click_Action_MChTag(int ch) {
		memChList_Displayed_M_V_Click_Action_MCh(ch);
	}
	private void memChList_Displayed_M_V_Click_Action_MT(int ch) {
		memChList_Displayed_M_V_Click_Action_MCh(ch);
	}
	private void memChList_Displayed_M_V_Click_Action_Pms(int ch) {
		memChList_Displayed_M_V_Click_Action_MCh(ch);
	}
	private void memChList_Displayed_M_V_Click_Action_Emg(int ch) {
		memChList_Displayed_M_V_Click_Action_MCh(ch);
	}
	private void memChList_Not_Displayed_M_V_Click_Action_Vfo(int ch) {
		memChList_Show(ch);
	}
	private void memChList_Not_Displayed_M_V_Click_Action_Qmb(int ch) {
		memChList_Action_RestoreVfo(ch);
		memChList_Not_Displayed_M_V_Click_Action_Vfo(ch);
	}
	private void memChList_Not_Displayed_M_V_Click_Action_MCh(int ch) {
		memChList_Show(ch);
	}
	private void memChList_Not_Displayed_M_V_Click_Action_MChTag(int ch) {
		// Routes through the V-M hidden handler, which also just calls memChList_Show.
		memChList_Not_Displayed_V_M_Click_Action_MCh(ch);
	}
	private void memChList_Not_Displayed_M_V_Click_Action_MT(int ch) {
		memChList_Show(ch);
	}
	private void memChList_Not_Displayed_M_V_Click_Action_Pms(int ch) {
		memChList_Not_Displayed_M_V_Click_Action_MT(ch);
	}
	private void memChList_Not_Displayed_M_V_Click_Action_Emg(int ch) {
		memChList_Not_Displayed_M_V_Click_Action_MCh(ch);
	}


	//--------<M-V FT710 Mode>-------- 
	// ここから---
	private void memChList_Displayed_M_V_FT710_Click_Action_Vfo(int ch) {
		// Always acts on channel 0, whatever ch is. It recalls lastMChItem[0] in memory mode and
		// then loads the same slot into VFO, so leaving VFO saves the VFO data first. List
		// visibility is not changed.
		SetMemoryChannelListToMch(0, lastMChItem[0], false);
		SetMemoryChannelListToVfo(0, lastMChItem[0], false);
	}
	private void memChList_Displayed_M_V_FT710_Click_Action_Qmb(int ch) {
		memChList_Action_RestoreVfo(ch);
		memChList_Displayed_M_V_FT710_Click_Action_Vfo(ch);
	}
	private void memChList_Displayed_M_V_FT710_Click_Action_MCh(int ch) {
		memChList_Displayed_M_V_FT710_Click_Action_Vfo(ch);
	}
	private void memChList_Displayed_M_V_FT710_Click_Action_MChTag(int ch) {
		memChList_Displayed_M_V_FT710_Click_Action_Vfo(ch);
	}
	private void memChList_Displayed_M_V_FT710_Click_Action_MT(int ch) {
		memChList_Displayed_M_V_FT710_Click_Action_Vfo(ch);
	}
	private void memChList_Displayed_M_V_FT710_Click_Action_Pms(int ch) {
		memChList_Displayed_M_V_FT710_Click_Action_Vfo(ch);
	}
	private void memChList_Displayed_M_V_FT710_Click_Action_Emg(int ch) {
		memChList_Displayed_M_V_FT710_Click_Action_Vfo(ch);
	}
	private void memChList_Not_Displayed_M_V_FT710_Click_Action_Vfo(int ch) {
		SetMemoryChannelListToMch(0, lastMChItem[0], false);
		SetMemoryChannelListToVfo(0, lastMChItem[0], false);
	}
	private void memChList_Not_Displayed_M_V_FT710_Click_Action_Qmb(int ch) {
		memChList_Action_RestoreVfo(ch);
		memChList_Not_Displayed_M_V_FT710_Click_Action_Vfo(ch);
	}
	private void memChList_Not_Displayed_M_V_FT710_Click_Action_MCh(int ch) {
		memChList_Not_Displayed_M_V_FT710_Click_Action_Vfo(ch);
	}
	private void memChList_Not_Displayed_M_V_FT710_Click_Action_MChTag(int ch) {
		memChList_Not_Displayed_M_V_FT710_Click_Action_Vfo(ch);
	}
	private void memChList_Not_Displayed_M_V_FT710_Click_Action_MT(int ch) {
		memChList_Not_Displayed_M_V_FT710_Click_Action_Vfo(ch);
	}
	private void memChList_Not_Displayed_M_V_FT710_Click_Action_Pms(int ch) {
		memChList_Not_Displayed_M_V_FT710_Click_Action_Vfo(ch);
	}
	private void memChList_Not_Displayed_M_V_FT710_Click_Action_Emg(int ch) {
		memChList_Not_Displayed_M_V_FT710_Click_Action_Vfo(ch);
	}
	// ここまで---

	/***********************************************************************/
	//--------<VfoMode>-------- 
	private void memChList_Displayed_VM_LongPress_Action_Vfo(int ch) {
		// In VM mode, a long press with the list shown is refused with an error beep, except from
		// Qmb, which returns to VFO.
		BeepPlayer.Instance.PlaySoundAsync(Beep.Error);
	}
	private void memChList_Displayed_VM_LongPress_Action_Qmb(int ch) {
		memChList_Action_RestoreVfo(ch);
		BeepPlayer.Instance.PlaySoundAsync(Beep.Notify);
	}
	private void memChList_Displayed_VM_LongPress_Action_MCh(int ch) {
		BeepPlayer.Instance.PlaySoundAsync(Beep.Error);
	}
	private void memChList_Displayed_VM_LongPress_Action_MChTag(int ch) {
		memChList_Displayed_VM_LongPress_Action_MCh(ch);
	}
	private void memChList_Displayed_VM_LongPress_Action_MT(int ch) {
		memChList_Displayed_VM_LongPress_Action_MCh(ch);
	}
	private void memChList_Displayed_VM_LongPress_Action_Pms(int ch) {
		memChList_Displayed_VM_LongPress_Action_MCh(ch);
	}
	private void memChList_Displayed_VM_LongPress_Action_Emg(int ch) {
		memChList_Displayed_VM_LongPress_Action_MCh(ch);
	}


	private void memChList_Not_Displayed_VM_LongPress_Action_Vfo(int ch) {
		// With the list hidden, a VM long press opens it at the last slot and gives a notify beep.
		memChList_Show(ch);
		BeepPlayer.Instance.PlaySoundAsync(Beep.Notify);
	}
	private void memChList_Not_Displayed_VM_LongPress_Action_Qmb(int ch) {
		memChList_Action_RestoreVfo(ch);
		memChList_Not_Displayed_VM_LongPress_Action_Vfo(ch);
	}
	private void memChList_Not_Displayed_VM_LongPress_Action_MCh(int ch) {
		memChList_Show(ch);
		BeepPlayer.Instance.PlaySoundAsync(Beep.Notify);
	}
	private void memChList_Not_Displayed_VM_LongPress_Action_MChTag(int ch) {
		memChList_Show(ch);
		BeepPlayer.Instance.PlaySoundAsync(Beep.Notify);
	}
	private void memChList_Not_Displayed_VM_LongPress_Action_MT(int ch) {
		memChList_Show(ch);
		BeepPlayer.Instance.PlaySoundAsync(Beep.Notify);
	}
	private void memChList_Not_Displayed_VM_LongPress_Action_Pms(int ch) {
		memChList_Not_Displayed_VM_LongPress_Action_MT(ch);
	}
	private void memChList_Not_Displayed_VM_LongPress_Action_Emg(int ch) {
		memChList_Not_Displayed_VM_LongPress_Action_MCh(ch);
	}

	//--------<V-M Mode>-------- 
	private void memChList_Displayed_V_M_LongPress_Action_Vfo(int ch) {
		// A V-M long press stores the panel into the list's active row (not lastMChItem), then
		// shows the list (no-op if already visible) and beeps.
		SetPanelDataToMemoryChannel(ch, false);
		memChList_Show(ch);
		BeepPlayer.Instance.PlaySoundAsync(Beep.Notify);
	}
	private void memChList_Displayed_V_M_LongPress_Action_Qmb(int ch) {
		memChList_Action_RestoreVfo(ch);
		memChList_Displayed_V_M_LongPress_Action_Vfo(ch);
	}
	private void memChList_Displayed_V_M_LongPress_Action_MCh(int ch) {
		SetPanelDataToMemoryChannel(ch, false);
		memChList_Show(ch);
		BeepPlayer.Instance.PlaySoundAsync(Beep.Notify);
	}
	private void memChList_Displayed_V_M_LongPress_Action_MChTag(int ch) {
		memChList_Displayed_V_M_LongPress_Action_MCh(ch);
	}
	private void memChList_Displayed_V_M_LongPress_Action_MT(int ch) {
		memChList_Displayed_V_M_LongPress_Action_MCh(ch);
	}
	private void memChList_Displayed_V_M_LongPress_Action_Pms(int ch) {
		memChList_Displayed_V_M_LongPress_Action_MCh(ch);
	}
	private void memChList_Displayed_V_M_LongPress_Action_Emg(int ch) {
		memChList_Displayed_V_M_LongPress_Action_MCh(ch);
	}
	private void memChList_Not_Displayed_V_M_LongPress_Action_Vfo(int ch) {
		// The hidden-list variant runs the same steps; memChList_Show then opens the list at the
		// slot just written.
		SetPanelDataToMemoryChannel(ch, false);
		memChList_Show(ch);
		BeepPlayer.Instance.PlaySoundAsync(Beep.Notify);
	}
	private void memChList_Not_Displayed_V_M_LongPress_Action_Qmb(int ch) {
		memChList_Action_RestoreVfo(ch);
		memChList_Not_Displayed_V_M_LongPress_Action_Vfo(ch);
	}
	private void memChList_Not_Displayed_V_M_LongPress_Action_MCh(int ch) {
		SetPanelDataToMemoryChannel(ch, false);
		memChList_Show(ch);
		BeepPlayer.Instance.PlaySoundAsync(Beep.Notify);
	}
	private void memChList_Not_Displayed_V_M_LongPress_Action_MChTag(int ch) {
		memChList_Not_Displayed_V_M_LongPress_Action_MCh(ch);
	}
	//#endregion toolButtonMemCh
}
}
