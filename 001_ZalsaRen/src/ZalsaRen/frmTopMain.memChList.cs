/*
 * Handles presses on a memory-channel list in the main form. There is one handler per combination
 * of list state (Displayed or Not_Displayed), press type (LongPress or MouseDown), a V_M, M_V, VM
 * or FT710 variant, and one of seven suffixes (Vfo, Qmb, MCh, MChTag, MT, Pms, Emg). Most handlers
 * forward to a sibling, so the behaviour of a whole group lives in one or two methods. Every
 * mouse-down handler here ends in a Normal beep and does nothing else. Long-press handlers either
 * reject the press with an Error beep or change channel data and confirm with a Notify beep.
 */
namespace ZalsaRen {
    partial class frmTopMain {
        /// <summary>
        /// Writes the panel data into memory channel ch, then shows the list at ch. The Notify beep
        /// is started only after both calls have returned.
        /// </summary>
        private void memChList_Not_Displayed_V_M_LongPress_Action_MT(int ch) {
            SetPanelDataToMemoryChannel(ch, false);
            memChList_Show(ch);
            BeepPlayer.Instance.PlaySoundAsync(Beep.Notify);
        }

        /// <summary>
        /// Forwards to memChList_Displayed_V_M_LongPress_Action_MT, so this Pms case behaves
        /// exactly like that handler, even though its name says Displayed rather than
        /// Not_Displayed.
        /// </summary>
        private void memChList_Not_Displayed_V_M_LongPress_Action_Pms(int ch) {
            memChList_Displayed_V_M_LongPress_Action_MT(ch);
        }

        /// <summary>
        /// Forwards to the Displayed V_M MCh long-press handler, so any change to that handler also
        /// changes the Emg case here.
        /// </summary>
        private void memChList_Not_Displayed_V_M_LongPress_Action_Emg(int ch) {
            memChList_Displayed_V_M_LongPress_Action_MCh(ch);
        }

        /// <summary>
        /// Rejects the long press: it plays the Error beep and ignores ch.
        /// </summary>
        private void memChList_Displayed_M_V_LongPress_Action_Vfo(int ch) {
            BeepPlayer.Instance.PlaySoundAsync(Beep.Error);
        }

        /// <summary>
        /// The only M_V long-press case that changes anything while the list is displayed. It
        /// restores the VFO for ch and then plays Notify.
        /// </summary>
        private void memChList_Displayed_M_V_LongPress_Action_Qmb(int ch) {
            memChList_Action_RestoreVfo(ch);
            BeepPlayer.Instance.PlaySoundAsync(Beep.Notify);
        }

        /// <summary>
        /// Target of the MChTag, MT, Pms and Emg handlers below, so changing it changes all five
        /// cases together.
        /// </summary>
        private void memChList_Displayed_M_V_LongPress_Action_MCh(int ch) {
            BeepPlayer.Instance.PlaySoundAsync(Beep.Error);
        }

        /// <summary>
        /// Reuses the MCh handler, so the press ends in an Error beep.
        /// </summary>
        private void memChList_Displayed_M_V_LongPress_Action_MChTag(int ch) {
            memChList_Displayed_M_V_LongPress_Action_MCh(ch);
        }

        /// <summary>
        /// Same Error outcome through the MCh handler.
        /// </summary>
        private void memChList_Displayed_M_V_LongPress_Action_MT(int ch) {
            memChList_Displayed_M_V_LongPress_Action_MCh(ch);
        }

        /// <summary>
        /// Same Error outcome through the MCh handler.
        /// </summary>
        private void memChList_Displayed_M_V_LongPress_Action_Pms(int ch) {
            memChList_Displayed_M_V_LongPress_Action_MCh(ch);
        }

        /// <summary>
        /// Same Error outcome through the MCh handler.
        /// </summary>
        private void memChList_Displayed_M_V_LongPress_Action_Emg(int ch) {
            memChList_Displayed_M_V_LongPress_Action_MCh(ch);
        }

        /// <summary>
        /// With the list not displayed, a Vfo long press is rejected with the Error beep, as it is
        /// when the list is displayed.
        /// </summary>
        private void memChList_Not_Displayed_M_V_LongPress_Action_Vfo(int ch) {
            BeepPlayer.Instance.PlaySoundAsync(Beep.Error);
        }

        /// <summary>
        /// Same restore-then-Notify sequence as the displayed Qmb case, written out again rather
        /// than shared.
        /// </summary>
        private void memChList_Not_Displayed_M_V_LongPress_Action_Qmb(int ch) {
            memChList_Action_RestoreVfo(ch);
            BeepPlayer.Instance.PlaySoundAsync(Beep.Notify);
        }

        /// <summary>
        /// Error beep only, and the target of the MChTag and Emg cases in this Not_Displayed group.
        /// </summary>
        private void memChList_Not_Displayed_M_V_LongPress_Action_MCh(int ch) {
            BeepPlayer.Instance.PlaySoundAsync(Beep.Error);
        }

        /// <summary>
        /// Ends in the Error beep through the MCh handler.
        /// </summary>
        private void memChList_Not_Displayed_M_V_LongPress_Action_MChTag(int ch) {
            memChList_Not_Displayed_M_V_LongPress_Action_MCh(ch);
        }

        /// <summary>
        /// Has its own Error beep instead of forwarding, so it does not follow later edits to the
        /// MCh handler.
        /// </summary>
        private void memChList_Not_Displayed_M_V_LongPress_Action_MT(int ch) {
            BeepPlayer.Instance.PlaySoundAsync(Beep.Error);
        }

        /// <summary>
        /// Crosses to the Displayed MT handler, which forwards to the Displayed MCh handler. The
        /// press therefore ends in an Error beep.
        /// </summary>
        private void memChList_Not_Displayed_M_V_LongPress_Action_Pms(int ch) {
            memChList_Displayed_M_V_LongPress_Action_MT(ch);
        }

        /// <summary>
        /// Also crosses to the Displayed group and ends in the Error beep from the Displayed MCh
        /// handler.
        /// </summary>
        private void memChList_Not_Displayed_M_V_LongPress_Action_Emg(int ch) {
            memChList_Displayed_M_V_LongPress_Action_MCh(ch);
        }

        /// <summary>
        /// Puts lastMChItem[1] into the memory channel and then into the VFO, always using index 1
        /// and ignoring ch. The Notify beep sounds after both writes. All FT710 long-press cases
        /// reach this sequence.
        /// </summary>
        private void memChList_Displayed_M_V_FT710_LongPress_Action_Vfo(int ch) {
            SetMemoryChannelListToMch(1, lastMChItem[1], false);
            SetMemoryChannelListToVfo(1, lastMChItem[1], false);
            BeepPlayer.Instance.PlaySoundAsync(Beep.Notify);
        }

        /// <summary>
        /// Restores the VFO for ch first, then runs the Vfo sequence. The two list writes therefore
        /// happen after the restore, and the Notify beep comes from the Vfo handler.
        /// </summary>
        private void memChList_Displayed_M_V_FT710_LongPress_Action_Qmb(int ch) {
            memChList_Action_RestoreVfo(ch);
            memChList_Displayed_M_V_FT710_LongPress_Action_Vfo(ch);
        }

        /// <summary>
        /// Behaves exactly like the Vfo case: ch is passed along but not used.
        /// </summary>
        private void memChList_Displayed_M_V_FT710_LongPress_Action_MCh(int ch) {
            memChList_Displayed_M_V_FT710_LongPress_Action_Vfo(ch);
        }

        /// <summary>
        /// Behaves exactly like the Vfo case.
        /// </summary>
        private void memChList_Displayed_M_V_FT710_LongPress_Action_MChTag(int ch) {
            memChList_Displayed_M_V_FT710_LongPress_Action_Vfo(ch);
        }

        /// <summary>
        /// Behaves exactly like the Vfo case.
        /// </summary>
        private void memChList_Displayed_M_V_FT710_LongPress_Action_MT(int ch) {
            memChList_Displayed_M_V_FT710_LongPress_Action_Vfo(ch);
        }

        /// <summary>
        /// Behaves exactly like the Vfo case.
        /// </summary>
        private void memChList_Displayed_M_V_FT710_LongPress_Action_Pms(int ch) {
            memChList_Displayed_M_V_FT710_LongPress_Action_Vfo(ch);
        }

        /// <summary>
        /// Behaves exactly like the Vfo case.
        /// </summary>
        private void memChList_Displayed_M_V_FT710_LongPress_Action_Emg(int ch) {
            memChList_Displayed_M_V_FT710_LongPress_Action_Vfo(ch);
        }

        /// <summary>
        /// Same body as the Displayed FT710 Vfo handler. For FT710 a long press does the same thing
        /// whether or not the list is shown, but the two copies must be kept in step by hand.
        /// </summary>
        private void memChList_Not_Displayed_M_V_FT710_LongPress_Action_Vfo(int ch) {
            SetMemoryChannelListToMch(1, lastMChItem[1], false);
            SetMemoryChannelListToVfo(1, lastMChItem[1], false);
            BeepPlayer.Instance.PlaySoundAsync(Beep.Notify);
        }

        /// <summary>
        /// Restores the VFO for ch, then delegates to the Not_Displayed Vfo sequence for the writes
        /// and the Notify beep.
        /// </summary>
        private void memChList_Not_Displayed_M_V_FT710_LongPress_Action_Qmb(int ch) {
            memChList_Action_RestoreVfo(ch);
            memChList_Not_Displayed_M_V_FT710_LongPress_Action_Vfo(ch);
        }

        private void memChList_Not_Displayed_M_V_FT710_LongPress_Action_MCh(int ch) {
            // Forwards to the Vfo sequence.
            memChList_Not_Displayed_M_V_FT710_LongPress_Action_Vfo(ch);
        }

        private void memChList_Not_Displayed_M_V_FT710_LongPress_Action_MChTag(int ch) {
            // Forwards to the Vfo sequence.
            memChList_Not_Displayed_M_V_FT710_LongPress_Action_Vfo(ch);
        }

        private void memChList_Not_Displayed_M_V_FT710_LongPress_Action_MT(int ch) {
            // Forwards to the Vfo sequence.
            memChList_Not_Displayed_M_V_FT710_LongPress_Action_Vfo(ch);
        }

        private void memChList_Not_Displayed_M_V_FT710_LongPress_Action_Pms(int ch) {
            // Forwards to the Vfo sequence.
            memChList_Not_Displayed_M_V_FT710_LongPress_Action_Vfo(ch);
        }

        private void memChList_Not_Displayed_M_V_FT710_LongPress_Action_Emg(int ch) {
            // Forwards to the Vfo sequence.
            memChList_Not_Displayed_M_V_FT710_LongPress_Action_Vfo(ch);
        }

        #region memChList_(V/M)_MouseDown
        /// <summary>
        /// Mouse-down only gives audible feedback. Each handler in this region reaches a Normal
        /// beep and changes no channel state.
        /// </summary>
        private void memChList_Displayed_VM_MouseDown_Action_Vfo(int ch) {
            BeepPlayer.Instance.PlaySoundAsync(Beep.Normal);
        }

        /// <summary>
        /// Reuses the Vfo handler.
        /// </summary>
        private void memChList_Displayed_VM_MouseDown_Action_Qmb(int ch) {
            memChList_Displayed_VM_MouseDown_Action_Vfo(ch);
        }

        /// <summary>
        /// Base for the MChTag, MT, Pms and Emg cases below.
        /// </summary>
        private void memChList_Displayed_VM_MouseDown_Action_MCh(int ch) {
            BeepPlayer.Instance.PlaySoundAsync(Beep.Normal);
        }

        private void memChList_Displayed_VM_MouseDown_Action_MChTag(int ch) {
            memChList_Displayed_VM_MouseDown_Action_MCh(ch);
        }

        private void memChList_Displayed_VM_MouseDown_Action_MT(int ch) {
            memChList_Displayed_VM_MouseDown_Action_MCh(ch);
        }

        private void memChList_Displayed_VM_MouseDown_Action_Pms(int ch) {
            memChList_Displayed_VM_MouseDown_Action_MCh(ch);
        }

        private void memChList_Displayed_VM_MouseDown_Action_Emg(int ch) {
            memChList_Displayed_VM_MouseDown_Action_MCh(ch);
        }

        // ~~~~~~~~~~~~~~~~~~~ Not Displayed

        private void memChList_Not_Displayed_VM_MouseDown_Action_Vfo(int ch) {
            // The Not_Displayed VM group splits differently: MT has its own beep and Pms forwards
            // to MT, while MChTag and Emg forward to MCh.
            BeepPlayer.Instance.PlaySoundAsync(Beep.Normal);
        }

        private void memChList_Not_Displayed_VM_MouseDown_Action_Qmb(int ch) {
            memChList_Not_Displayed_VM_MouseDown_Action_Vfo(ch);
        }

        private void memChList_Not_Displayed_VM_MouseDown_Action_MCh(int ch) {
            BeepPlayer.Instance.PlaySoundAsync(Beep.Normal);
        }

        private void memChList_Not_Displayed_VM_MouseDown_Action_MChTag(int ch) {
            memChList_Not_Displayed_VM_MouseDown_Action_MCh(ch);
        }

        /// <summary>
        /// Target of the Pms case, so Pms and MT stay linked here, unlike in the Displayed group.
        /// </summary>
        private void memChList_Not_Displayed_VM_MouseDown_Action_MT(int ch) {
            BeepPlayer.Instance.PlaySoundAsync(Beep.Normal);
        }

        private void memChList_Not_Displayed_VM_MouseDown_Action_Pms(int ch) {
            memChList_Not_Displayed_VM_MouseDown_Action_MT(ch);
        }

        private void memChList_Not_Displayed_VM_MouseDown_Action_Emg(int ch) {
            memChList_Not_Displayed_VM_MouseDown_Action_MCh(ch);
        }
        #endregion

        #region memChList_(V_M)_MouseDown
        /// <summary>
        /// The V_M mouse-down handlers mirror the VM region: every case ends in a Normal beep.
        /// </summary>
        private void memChList_Displayed_V_M_MouseDown_Action_Vfo(int ch) {
            BeepPlayer.Instance.PlaySoundAsync(Beep.Normal);
        }

        private void memChList_Displayed_V_M_MouseDown_Action_Qmb(int ch) {
            memChList_Displayed_V_M_MouseDown_Action_Vfo(ch);
        }

        private void memChList_Displayed_V_M_MouseDown_Action_MCh(int ch) {
            BeepPlayer.Instance.PlaySoundAsync(Beep.Normal);
        }

        private void memChList_Displayed_V_M_MouseDown_Action_MChTag(int ch) {
            memChList_Displayed_V_M_MouseDown_Action_MCh(ch);
        }

        private void memChList_Displayed_V_M_MouseDown_Action_MT(int ch) {
            memChList_Displayed_V_M_MouseDown_Action_MCh(ch);
        }

        private void memChList_Displayed_V_M_MouseDown_Action_Pms(int ch) {
            memChList_Displayed_V_M_MouseDown_Action_MCh(ch);
        }

        private void memChList_Displayed_V_M_MouseDown_Action_Emg(int ch) {
            memChList_Displayed_V_M_MouseDown_Action_MCh(ch);
        }

        // ~~~~~~~~~~~~~~~~~~~ Not Displayed

        private void memChList_Not_Displayed_V_M_MouseDown_Action_Vfo(int ch) {
            BeepPlayer.Instance.PlaySoundAsync(Beep.Normal);
        }

        private void memChList_Not_Displayed_V_M_MouseDown_Action_Qmb(int ch) {
            memChList_Not_Displayed_V_M_MouseDown_Action_Vfo(ch);
        }

        /// <summary>
        /// Also reached from the Not_Displayed M_V MChTag handler in the next region.
        /// </summary>
        private void memChList_Not_Displayed_V_M_MouseDown_Action_MCh(int ch) {
            BeepPlayer.Instance.PlaySoundAsync(Beep.Normal);
        }

        private void memChList_Not_Displayed_V_M_MouseDown_Action_MChTag(int ch) {
            memChList_Not_Displayed_V_M_MouseDown_Action_MCh(ch);
        }

        /// <summary>
        /// Target of the Pms case below.
        /// </summary>
        private void memChList_Not_Displayed_V_M_MouseDown_Action_MT(int ch) {
            BeepPlayer.Instance.PlaySoundAsync(Beep.Normal);
        }

        private void memChList_Not_Displayed_V_M_MouseDown_Action_Pms(int ch) {
            memChList_Not_Displayed_V_M_MouseDown_Action_MT(ch);
        }

        private void memChList_Not_Displayed_V_M_MouseDown_Action_Emg(int ch) {
            memChList_Not_Displayed_V_M_MouseDown_Action_MCh(ch);
        }
        #endregion

        #region memChList_(M_V)_MouseDown
        /// <summary>
        /// The M_V mouse-down handlers follow the same layout; each ends in a Normal beep.
        /// </summary>
        private void memChList_Displayed_M_V_MouseDown_Action_Vfo(int ch) {
            BeepPlayer.Instance.PlaySoundAsync(Beep.Normal);
        }

        private void memChList_Displayed_M_V_MouseDown_Action_Qmb(int ch) {
            memChList_Displayed_M_V_MouseDown_Action_Vfo(ch);
        }

        private void memChList_Displayed_M_V_MouseDown_Action_MCh(int ch) {
            BeepPlayer.Instance.PlaySoundAsync(Beep.Normal);
        }

        private void memChList_Displayed_M_V_MouseDown_Action_MChTag(int ch) {
            memChList_Displayed_M_V_MouseDown_Action_MCh(ch);
        }

        private void memChList_Displayed_M_V_MouseDown_Action_MT(int ch) {
            memChList_Displayed_M_V_MouseDown_Action_MCh(ch);
        }

        private void memChList_Displayed_M_V_MouseDown_Action_Pms(int ch) {
            memChList_Displayed_M_V_MouseDown_Action_MCh(ch);
        }

        private void memChList_Displayed_M_V_MouseDown_Action_Emg(int ch) {
            memChList_Displayed_M_V_MouseDown_Action_MCh(ch);
        }

        // ~~~~~~~~~~~~~~~~~~~ Not Displayed

        private void memChList_Not_Displayed_M_V_MouseDown_Action_Vfo(int ch) {
            BeepPlayer.Instance.PlaySoundAsync(Beep.Normal);
        }

        private void memChList_Not_Displayed_M_V_MouseDown_Action_Qmb(int ch) {
            memChList_Not_Displayed_M_V_MouseDown_Action_Vfo(ch);
        }

        private void memChList_Not_Displayed_M_V_MouseDown_Action_MCh(int ch) {
            BeepPlayer.Instance.PlaySoundAsync(Beep.Normal);
        }

        /// <summary>
        /// Forwards to the V_M Not_Displayed MCh handler rather than the M_V one. Both only play
        /// the Normal beep, so the result is the same today.
        /// </summary>
        private void memChList_Not_Displayed_M_V_MouseDown_Action_MChTag(int ch) {
            memChList_Not_Displayed_V_M_MouseDown_Action_MCh(ch);
        }

        private void memChList_Not_Displayed_M_V_MouseDown_Action_MT(int ch) {
            BeepPlayer.Instance.PlaySoundAsync(Beep.Normal);
        }

        /// <summary>
        /// Forwards to the M_V MT handler just above.
        /// </summary>
        private void memChList_Not_Displayed_M_V_MouseDown_Action_Pms(int ch) {
            memChList_Not_Displayed_M_V_MouseDown_Action_MT(ch);
        }

        private void memChList_Not_Displayed_M_V_MouseDown_Action_Emg(int ch) {
            memChList_Not_Displayed_M_V_MouseDown_Action_MCh(ch);
        }
        #endregion

        #region memChList_(M_V)_FT710_MouseDown
        /// <summary>
        /// For FT710, a mouse-down plays only the Normal beep, unlike the FT710 long press, which
        /// rewrites the channel and VFO.
        /// </summary>
        private void memChList_Displayed_M_V_FT710_MouseDown_Action_Vfo(int ch) {
            BeepPlayer.Instance.PlaySoundAsync(Beep.Normal);
        }

        private void memChList_Displayed_M_V_FT710_MouseDown_Action_Qmb(int ch) {
            memChList_Displayed_M_V_FT710_MouseDown_Action_Vfo(ch);
        }

        private void memChList_Displayed_M_V_FT710_MouseDown_Action_MCh(int ch) {
            BeepPlayer.Instance.PlaySoundAsync(Beep.Normal);
        }

        private void memChList_Displayed_M_V_FT710_MouseDown_Action_MChTag(int ch) {
            memChList_Displayed_M_V_FT710_MouseDown_Action_MCh(ch);
        }

        private void memChList_Displayed_M_V_FT710_MouseDown_Action_MT(int ch) {
            memChList_Displayed_M_V_FT710_MouseDown_Action_MCh(ch);
        }

        private void memChList_Displayed_M_V_FT710_MouseDown_Action_Pms(int ch) {
            memChList_Displayed_M_V_FT710_MouseDown_Action_MCh(ch);
        }

        private void memChList_Displayed_M_V_FT710_MouseDown_Action_Emg(int ch) {
            memChList_Displayed_M_V_FT710_MouseDown_Action_MCh(ch);
        }


        // ~~~~~~~~~~~~~~~~~~~ Not Displayed

        private void memChList_Not_Displayed_M_V_FT710_MouseDown_Action_Vfo(int ch) {
            // The FT710 Not_Displayed group links Pms to MT and Emg and MChTag to MCh, like the
            // other Not_Displayed groups.
            BeepPlayer.Instance.PlaySoundAsync(Beep.Normal);
        }

        private void memChList_Not_Displayed_M_V_FT710_MouseDown_Action_Qmb(int ch) {
            memChList_Not_Displayed_M_V_FT710_MouseDown_Action_Vfo(ch);
        }

        private void memChList_Not_Displayed_M_V_FT710_MouseDown_Action_MCh(int ch) {
            BeepPlayer.Instance.PlaySoundAsync(Beep.Normal);
        }

        private void memChList_Not_Displayed_M_V_FT710_MouseDown_Action_MChTag(int ch) {
            memChList_Not_Displayed_M_V_FT710_MouseDown_Action_MCh(ch);
        }

        private void memChList_Not_Displayed_M_V_FT710_MouseDown_Action_MT(int ch) {
            BeepPlayer.Instance.PlaySoundAsync(Beep.Normal);
        }

        /// <summary>
        /// Forwards to the FT710 MT handler just above.
        /// </summary>
        private void memChList_Not_Displayed_M_V_FT710_MouseDown_Action_Pms(int ch) {
            memChList_Not_Displayed_M_V_FT710_MouseDown_Action_MT(ch);
        }

        private void memChList_Not_Displayed_M_V_FT710_MouseDown_Action_Emg(int ch) {
            memChList_Not_Displayed_M_V_FT710_MouseDown_Action_MCh(ch);
        }
        #endregion
    }
}
