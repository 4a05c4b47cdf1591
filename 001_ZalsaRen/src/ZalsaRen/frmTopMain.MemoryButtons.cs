/*
 * Wires the four memory-operation buttons of each channel (VM, V_M, M_V and M_V_FT710) to handlers
 * chosen at event time from twelve jagged lookup tables, one for each button and event kind
 * (click, long press, mouse down). setup_MemListAction fills every table with 14 method
 * references: row 0 holds the Not_Displayed handlers and row 1 the Displayed ones, and columns 0
 * to 6 follow the order Vfo, Qmb, MCh, MChTag, MT, Pms, Emg. setup_MemButton attaches closures for
 * one channel. Each closure reads the row from GetActionIndexFromMemChListVisible and the column
 * from mode[ch] when it fires, then calls the selected handler with the channel number.
 */
using System;
using System.Windows.Forms;

namespace ZalsaRen
{
    partial class frmTopMain : Form
    {
        /// <summary>
        /// Click dispatch table for the VM button, indexed [row][column]. setup_MemListAction
        /// assigns only its elements, so the outer array and both inner arrays must already exist,
        /// with at least 2 rows of 7 entries, before that method runs.
        /// </summary>
        private Action<int>[][] memChList_VM_Click_ActionTable;
        /// <summary>
        /// Same [2][7] layout; this field and the next two serve clicks on the V_M, M_V and
        /// M_V_FT710 buttons.
        /// </summary>
        private Action<int>[][] memChList_V_M_Click_ActionTable;
        private Action<int>[][] memChList_M_V_Click_ActionTable;
        private Action<int>[][] memChList_M_V_FT710_Click_ActionTable;
        /// <summary>
        /// Long-press tables, reached from each button's PressTimerTickEvent rather than from a
        /// mouse event, with the same [2][7] layout as the click tables.
        /// </summary>
        private Action<int>[][] memChList_VM_LongPress_ActionTable;
        private Action<int>[][] memChList_V_M_LongPress_ActionTable;
        private Action<int>[][] memChList_M_V_LongPress_ActionTable;
        private Action<int>[][] memChList_M_V_FT710_LongPress_ActionTable;
        /// <summary>
        /// Mouse-down tables, reached only for the left button because the MouseDown handlers
        /// return early on any other button.
        /// </summary>
        private Action<int>[][] memChList_VM_MouseDown_ActionTable;
        private Action<int>[][] memChList_V_M_MouseDown_ActionTable;
        private Action<int>[][] memChList_M_V_MouseDown_ActionTable;
        private Action<int>[][] memChList_M_V_FT710_MouseDown_ActionTable;
        /// <summary>
        /// Per-channel operation mode. setup_MemButton casts mode[ch] to int and uses it directly
        /// as the column, so each value must fall in 0..6 or the lookup throws
        /// IndexOutOfRangeException. It is read at every event, so changing an entry changes which
        /// handler the next press reaches, with no rewiring.
        /// </summary>
        public OperationMode[] mode;
        /// <summary>
        /// Button sets indexed by channel number; setup_MemButton(ch) wires the four buttons held
        /// at index ch.
        /// </summary>
        private MyOpeButtons[] OpeButtons;

        /// <summary>
        /// Fills all twelve tables. It only assigns slots, so a second call writes the same
        /// references again. It must run before any wired button event fires, because invoking a
        /// slot that was never assigned throws NullReferenceException.
        /// </summary>
        private void setup_MemListAction()
        {
            // Row 0 is the row used when GetActionIndexFromMemChListVisible returns 0; every
            // handler placed in it carries the Not_Displayed prefix.
            memChList_VM_Click_ActionTable[0][0] = memChList_Not_Displayed_VM_Click_Action_Vfo;
            memChList_VM_Click_ActionTable[0][1] = memChList_Not_Displayed_VM_Click_Action_Qmb;
            memChList_VM_Click_ActionTable[0][2] = memChList_Not_Displayed_VM_Click_Action_MCh;
            memChList_VM_Click_ActionTable[0][3] = memChList_Not_Displayed_VM_Click_Action_MChTag;
            memChList_VM_Click_ActionTable[0][4] = memChList_Not_Displayed_VM_Click_Action_MT;
            memChList_VM_Click_ActionTable[0][5] = memChList_Not_Displayed_VM_Click_Action_Pms;
            memChList_VM_Click_ActionTable[0][6] = memChList_Not_Displayed_VM_Click_Action_Emg;
            // Row 1 holds the Displayed counterparts in the same column order.
            memChList_VM_Click_ActionTable[1][0] = memChList_Displayed_VM_Click_Action_Vfo;
            memChList_VM_Click_ActionTable[1][1] = memChList_Displayed_VM_Click_Action_Qmb;
            memChList_VM_Click_ActionTable[1][2] = memChList_Displayed_VM_Click_Action_MCh;
            memChList_VM_Click_ActionTable[1][3] = memChList_Displayed_VM_Click_Action_MChTag;
            memChList_VM_Click_ActionTable[1][4] = memChList_Displayed_VM_Click_Action_MT;
            memChList_VM_Click_ActionTable[1][5] = memChList_Displayed_VM_Click_Action_Pms;
            memChList_VM_Click_ActionTable[1][6] = memChList_Displayed_VM_Click_Action_Emg;

            // V_M click table with the identical layout. Each handler kind sits in the same column
            // in all twelve tables, which is what lets one mode[ch] value pick the matching
            // handler in every table.
            memChList_V_M_Click_ActionTable[0][0] = memChList_Not_Displayed_V_M_Click_Action_Vfo;
            memChList_V_M_Click_ActionTable[0][1] = memChList_Not_Displayed_V_M_Click_Action_Qmb;
            memChList_V_M_Click_ActionTable[0][2] = memChList_Not_Displayed_V_M_Click_Action_MCh;
            memChList_V_M_Click_ActionTable[0][3] = memChList_Not_Displayed_V_M_Click_Action_MChTag;
            memChList_V_M_Click_ActionTable[0][4] = memChList_Not_Displayed_V_M_Click_Action_MT;
            memChList_V_M_Click_ActionTable[0][5] = memChList_Not_Displayed_V_M_Click_Action_Pms;
            memChList_V_M_Click_ActionTable[0][6] = memChList_Not_Displayed_V_M_Click_Action_Emg;
            memChList_V_M_Click_ActionTable[1][0] = memChList_Displayed_V_M_Click_Action_Vfo;
            memChList_V_M_Click_ActionTable[1][1] = memChList_Displayed_V_M_Click_Action_Qmb;
            memChList_V_M_Click_ActionTable[1][2] = memChList_Displayed_V_M_Click_Action_MCh;
            memChList_V_M_Click_ActionTable[1][3] = memChList_Displayed_V_M_Click_Action_MChTag;
            memChList_V_M_Click_ActionTable[1][4] = memChList_Displayed_V_M_Click_Action_MT;
            memChList_V_M_Click_ActionTable[1][5] = memChList_Displayed_V_M_Click_Action_Pms;
            memChList_V_M_Click_ActionTable[1][6] = memChList_Displayed_V_M_Click_Action_Emg;

            // M_V click table. Its MouseClick handler in setup_MemButton is the only click path
            // without the SPLIT/FT710 diversion, so these entries run whatever the split state.
            memChList_M_V_Click_ActionTable[0][0] = memChList_Not_Displayed_M_V_Click_Action_Vfo;
            memChList_M_V_Click_ActionTable[0][1] = memChList_Not_Displayed_M_V_Click_Action_Qmb;
            memChList_M_V_Click_ActionTable[0][2] = memChList_Not_Displayed_M_V_Click_Action_MCh;
            memChList_M_V_Click_ActionTable[0][3] = memChList_Not_Displayed_M_V_Click_Action_MChTag;
            memChList_M_V_Click_ActionTable[0][4] = memChList_Not_Displayed_M_V_Click_Action_MT;
            memChList_M_V_Click_ActionTable[0][5] = memChList_Not_Displayed_M_V_Click_Action_Pms;
            memChList_M_V_Click_ActionTable[0][6] = memChList_Not_Displayed_M_V_Click_Action_Emg;
            memChList_M_V_Click_ActionTable[1][0] = memChList_Displayed_M_V_Click_Action_Vfo;
            memChList_M_V_Click_ActionTable[1][1] = memChList_Displayed_M_V_Click_Action_Qmb;
            memChList_M_V_Click_ActionTable[1][2] = memChList_Displayed_M_V_Click_Action_MCh;
            memChList_M_V_Click_ActionTable[1][3] = memChList_Displayed_M_V_Click_Action_MChTag;
            memChList_M_V_Click_ActionTable[1][4] = memChList_Displayed_M_V_Click_Action_MT;
            memChList_M_V_Click_ActionTable[1][5] = memChList_Displayed_M_V_Click_Action_Pms;
            memChList_M_V_Click_ActionTable[1][6] = memChList_Displayed_M_V_Click_Action_Emg;

            // M_V_FT710 click table, used by the separate M_V_FT710_Button. A click reaches it
            // only when the SPLIT/FT710 condition in that button's handler is false.
            memChList_M_V_FT710_Click_ActionTable[0][0] = memChList_Not_Displayed_M_V_FT710_Click_Action_Vfo;
            memChList_M_V_FT710_Click_ActionTable[0][1] = memChList_Not_Displayed_M_V_FT710_Click_Action_Qmb;
            memChList_M_V_FT710_Click_ActionTable[0][2] = memChList_Not_Displayed_M_V_FT710_Click_Action_MCh;
            memChList_M_V_FT710_Click_ActionTable[0][3] = memChList_Not_Displayed_M_V_FT710_Click_Action_MChTag;
            memChList_M_V_FT710_Click_ActionTable[0][4] = memChList_Not_Displayed_M_V_FT710_Click_Action_MT;
            memChList_M_V_FT710_Click_ActionTable[0][5] = memChList_Not_Displayed_M_V_FT710_Click_Action_Pms;
            memChList_M_V_FT710_Click_ActionTable[0][6] = memChList_Not_Displayed_M_V_FT710_Click_Action_Emg;
            memChList_M_V_FT710_Click_ActionTable[1][0] = memChList_Displayed_M_V_FT710_Click_Action_Vfo;
            memChList_M_V_FT710_Click_ActionTable[1][1] = memChList_Displayed_M_V_FT710_Click_Action_Qmb;
            memChList_M_V_FT710_Click_ActionTable[1][2] = memChList_Displayed_M_V_FT710_Click_Action_MCh;
            memChList_M_V_FT710_Click_ActionTable[1][3] = memChList_Displayed_M_V_FT710_Click_Action_MChTag;
            memChList_M_V_FT710_Click_ActionTable[1][4] = memChList_Displayed_M_V_FT710_Click_Action_MT;
            memChList_M_V_FT710_Click_ActionTable[1][5] = memChList_Displayed_M_V_FT710_Click_Action_Pms;
            memChList_M_V_FT710_Click_ActionTable[1][6] = memChList_Displayed_M_V_FT710_Click_Action_Emg;

            // Long-press tables start here. They are called from PressTimerTickEvent after
            // StopTimer has run on the button, not from MouseClick.
            memChList_VM_LongPress_ActionTable[0][0] = memChList_Not_Displayed_VM_LongPress_Action_Vfo;
            memChList_VM_LongPress_ActionTable[0][1] = memChList_Not_Displayed_VM_LongPress_Action_Qmb;
            memChList_VM_LongPress_ActionTable[0][2] = memChList_Not_Displayed_VM_LongPress_Action_MCh;
            memChList_VM_LongPress_ActionTable[0][3] = memChList_Not_Displayed_VM_LongPress_Action_MChTag;
            memChList_VM_LongPress_ActionTable[0][4] = memChList_Not_Displayed_VM_LongPress_Action_MT;
            memChList_VM_LongPress_ActionTable[0][5] = memChList_Not_Displayed_VM_LongPress_Action_Pms;
            memChList_VM_LongPress_ActionTable[0][6] = memChList_Not_Displayed_VM_LongPress_Action_Emg;
            memChList_VM_LongPress_ActionTable[1][0] = memChList_Displayed_VM_LongPress_Action_Vfo;
            memChList_VM_LongPress_ActionTable[1][1] = memChList_Displayed_VM_LongPress_Action_Qmb;
            memChList_VM_LongPress_ActionTable[1][2] = memChList_Displayed_VM_LongPress_Action_MCh;
            memChList_VM_LongPress_ActionTable[1][3] = memChList_Displayed_VM_LongPress_Action_MChTag;
            memChList_VM_LongPress_ActionTable[1][4] = memChList_Displayed_VM_LongPress_Action_MT;
            memChList_VM_LongPress_ActionTable[1][5] = memChList_Displayed_VM_LongPress_Action_Pms;
            memChList_VM_LongPress_ActionTable[1][6] = memChList_Displayed_VM_LongPress_Action_Emg;

            // V_M long press. Its tick handler sends the press to Split_Clicked under the
            // SPLIT/FT710 condition before it can reach this table.
            memChList_V_M_LongPress_ActionTable[0][0] = memChList_Not_Displayed_V_M_LongPress_Action_Vfo;
            memChList_V_M_LongPress_ActionTable[0][1] = memChList_Not_Displayed_V_M_LongPress_Action_Qmb;
            memChList_V_M_LongPress_ActionTable[0][2] = memChList_Not_Displayed_V_M_LongPress_Action_MCh;
            memChList_V_M_LongPress_ActionTable[0][3] = memChList_Not_Displayed_V_M_LongPress_Action_MChTag;
            memChList_V_M_LongPress_ActionTable[0][4] = memChList_Not_Displayed_V_M_LongPress_Action_MT;
            memChList_V_M_LongPress_ActionTable[0][5] = memChList_Not_Displayed_V_M_LongPress_Action_Pms;
            memChList_V_M_LongPress_ActionTable[0][6] = memChList_Not_Displayed_V_M_LongPress_Action_Emg;
            memChList_V_M_LongPress_ActionTable[1][0] = memChList_Displayed_V_M_LongPress_Action_Vfo;
            memChList_V_M_LongPress_ActionTable[1][1] = memChList_Displayed_V_M_LongPress_Action_Qmb;
            memChList_V_M_LongPress_ActionTable[1][2] = memChList_Displayed_V_M_LongPress_Action_MCh;
            memChList_V_M_LongPress_ActionTable[1][3] = memChList_Displayed_V_M_LongPress_Action_MChTag;
            memChList_V_M_LongPress_ActionTable[1][4] = memChList_Displayed_V_M_LongPress_Action_MT;
            memChList_V_M_LongPress_ActionTable[1][5] = memChList_Displayed_V_M_LongPress_Action_Pms;
            memChList_V_M_LongPress_ActionTable[1][6] = memChList_Displayed_V_M_LongPress_Action_Emg;


            // M_V long press. Its tick handler has no SPLIT check, so these entries run whatever
            // the split state.
            memChList_M_V_LongPress_ActionTable[0][0] = memChList_Not_Displayed_M_V_LongPress_Action_Vfo;
            memChList_M_V_LongPress_ActionTable[0][1] = memChList_Not_Displayed_M_V_LongPress_Action_Qmb;
            memChList_M_V_LongPress_ActionTable[0][2] = memChList_Not_Displayed_M_V_LongPress_Action_MCh;
            memChList_M_V_LongPress_ActionTable[0][3] = memChList_Not_Displayed_M_V_LongPress_Action_MChTag;
            memChList_M_V_LongPress_ActionTable[0][4] = memChList_Not_Displayed_M_V_LongPress_Action_MT;
            memChList_M_V_LongPress_ActionTable[0][5] = memChList_Not_Displayed_M_V_LongPress_Action_Pms;
            memChList_M_V_LongPress_ActionTable[0][6] = memChList_Not_Displayed_M_V_LongPress_Action_Emg;
            memChList_M_V_LongPress_ActionTable[1][0] = memChList_Displayed_M_V_LongPress_Action_Vfo;
            memChList_M_V_LongPress_ActionTable[1][1] = memChList_Displayed_M_V_LongPress_Action_Qmb;
            memChList_M_V_LongPress_ActionTable[1][2] = memChList_Displayed_M_V_LongPress_Action_MCh;
            memChList_M_V_LongPress_ActionTable[1][3] = memChList_Displayed_M_V_LongPress_Action_MChTag;
            memChList_M_V_LongPress_ActionTable[1][4] = memChList_Displayed_M_V_LongPress_Action_MT;
            memChList_M_V_LongPress_ActionTable[1][5] = memChList_Displayed_M_V_LongPress_Action_Pms;
            memChList_M_V_LongPress_ActionTable[1][6] = memChList_Displayed_M_V_LongPress_Action_Emg;

            // M_V_FT710 long press, guarded by the same SPLIT/FT710 check as the V_M tick handler.
            memChList_M_V_FT710_LongPress_ActionTable[0][0] = memChList_Not_Displayed_M_V_FT710_LongPress_Action_Vfo;
            memChList_M_V_FT710_LongPress_ActionTable[0][1] = memChList_Not_Displayed_M_V_FT710_LongPress_Action_Qmb;
            memChList_M_V_FT710_LongPress_ActionTable[0][2] = memChList_Not_Displayed_M_V_FT710_LongPress_Action_MCh;
            memChList_M_V_FT710_LongPress_ActionTable[0][3] = memChList_Not_Displayed_M_V_FT710_LongPress_Action_MChTag;
            memChList_M_V_FT710_LongPress_ActionTable[0][4] = memChList_Not_Displayed_M_V_FT710_LongPress_Action_MT;
            memChList_M_V_FT710_LongPress_ActionTable[0][5] = memChList_Not_Displayed_M_V_FT710_LongPress_Action_Pms;
            memChList_M_V_FT710_LongPress_ActionTable[0][6] = memChList_Not_Displayed_M_V_FT710_LongPress_Action_Emg;
            memChList_M_V_FT710_LongPress_ActionTable[1][0] = memChList_Displayed_M_V_FT710_LongPress_Action_Vfo;
            memChList_M_V_FT710_LongPress_ActionTable[1][1] = memChList_Displayed_M_V_FT710_LongPress_Action_Qmb;
            memChList_M_V_FT710_LongPress_ActionTable[1][2] = memChList_Displayed_M_V_FT710_LongPress_Action_MCh;
            memChList_M_V_FT710_LongPress_ActionTable[1][3] = memChList_Displayed_M_V_FT710_LongPress_Action_MChTag;
            memChList_M_V_FT710_LongPress_ActionTable[1][4] = memChList_Displayed_M_V_FT710_LongPress_Action_MT;
            memChList_M_V_FT710_LongPress_ActionTable[1][5] = memChList_Displayed_M_V_FT710_LongPress_Action_Pms;
            memChList_M_V_FT710_LongPress_ActionTable[1][6] = memChList_Displayed_M_V_FT710_LongPress_Action_Emg;

            // Mouse-down tables start here. For a click, WinForms raises MouseDown before
            // MouseClick, so the entry here runs before the click entry for the same press.
            memChList_VM_MouseDown_ActionTable[0][0] = memChList_Not_Displayed_VM_MouseDown_Action_Vfo;
            memChList_VM_MouseDown_ActionTable[0][1] = memChList_Not_Displayed_VM_MouseDown_Action_Qmb;
            memChList_VM_MouseDown_ActionTable[0][2] = memChList_Not_Displayed_VM_MouseDown_Action_MCh;
            memChList_VM_MouseDown_ActionTable[0][3] = memChList_Not_Displayed_VM_MouseDown_Action_MChTag;
            memChList_VM_MouseDown_ActionTable[0][4] = memChList_Not_Displayed_VM_MouseDown_Action_MT;
            memChList_VM_MouseDown_ActionTable[0][5] = memChList_Not_Displayed_VM_MouseDown_Action_Pms;
            memChList_VM_MouseDown_ActionTable[0][6] = memChList_Not_Displayed_VM_MouseDown_Action_Emg;
            memChList_VM_MouseDown_ActionTable[1][0] = memChList_Displayed_VM_MouseDown_Action_Vfo;
            memChList_VM_MouseDown_ActionTable[1][1] = memChList_Displayed_VM_MouseDown_Action_Qmb;
            memChList_VM_MouseDown_ActionTable[1][2] = memChList_Displayed_VM_MouseDown_Action_MCh;
            memChList_VM_MouseDown_ActionTable[1][3] = memChList_Displayed_VM_MouseDown_Action_MChTag;
            memChList_VM_MouseDown_ActionTable[1][4] = memChList_Displayed_VM_MouseDown_Action_MT;
            memChList_VM_MouseDown_ActionTable[1][5] = memChList_Displayed_VM_MouseDown_Action_Pms;
            memChList_VM_MouseDown_ActionTable[1][6] = memChList_Displayed_VM_MouseDown_Action_Emg;

            // V_M mouse down. No MouseDown path checks SPLIT, so these entries still run when the
            // click that follows is sent to Split_Clicked.
            memChList_V_M_MouseDown_ActionTable[0][0] = memChList_Not_Displayed_V_M_MouseDown_Action_Vfo;
            memChList_V_M_MouseDown_ActionTable[0][1] = memChList_Not_Displayed_V_M_MouseDown_Action_Qmb;
            memChList_V_M_MouseDown_ActionTable[0][2] = memChList_Not_Displayed_V_M_MouseDown_Action_MCh;
            memChList_V_M_MouseDown_ActionTable[0][3] = memChList_Not_Displayed_V_M_MouseDown_Action_MChTag;
            memChList_V_M_MouseDown_ActionTable[0][4] = memChList_Not_Displayed_V_M_MouseDown_Action_MT;
            memChList_V_M_MouseDown_ActionTable[0][5] = memChList_Not_Displayed_V_M_MouseDown_Action_Pms;
            memChList_V_M_MouseDown_ActionTable[0][6] = memChList_Not_Displayed_V_M_MouseDown_Action_Emg;
            memChList_V_M_MouseDown_ActionTable[1][0] = memChList_Displayed_V_M_MouseDown_Action_Vfo;
            memChList_V_M_MouseDown_ActionTable[1][1] = memChList_Displayed_V_M_MouseDown_Action_Qmb;
            memChList_V_M_MouseDown_ActionTable[1][2] = memChList_Displayed_V_M_MouseDown_Action_MCh;
            memChList_V_M_MouseDown_ActionTable[1][3] = memChList_Displayed_V_M_MouseDown_Action_MChTag;
            memChList_V_M_MouseDown_ActionTable[1][4] = memChList_Displayed_V_M_MouseDown_Action_MT;
            memChList_V_M_MouseDown_ActionTable[1][5] = memChList_Displayed_V_M_MouseDown_Action_Pms;
            memChList_V_M_MouseDown_ActionTable[1][6] = memChList_Displayed_V_M_MouseDown_Action_Emg;

            // M_V mouse down, filled in the same row and column order as every other table.
            memChList_M_V_MouseDown_ActionTable[0][0] = memChList_Not_Displayed_M_V_MouseDown_Action_Vfo;
            memChList_M_V_MouseDown_ActionTable[0][1] = memChList_Not_Displayed_M_V_MouseDown_Action_Qmb;
            memChList_M_V_MouseDown_ActionTable[0][2] = memChList_Not_Displayed_M_V_MouseDown_Action_MCh;
            memChList_M_V_MouseDown_ActionTable[0][3] = memChList_Not_Displayed_M_V_MouseDown_Action_MChTag;
            memChList_M_V_MouseDown_ActionTable[0][4] = memChList_Not_Displayed_M_V_MouseDown_Action_MT;
            memChList_M_V_MouseDown_ActionTable[0][5] = memChList_Not_Displayed_M_V_MouseDown_Action_Pms;
            memChList_M_V_MouseDown_ActionTable[0][6] = memChList_Not_Displayed_M_V_MouseDown_Action_Emg;
            memChList_M_V_MouseDown_ActionTable[1][0] = memChList_Displayed_M_V_MouseDown_Action_Vfo;
            memChList_M_V_MouseDown_ActionTable[1][1] = memChList_Displayed_M_V_MouseDown_Action_Qmb;
            memChList_M_V_MouseDown_ActionTable[1][2] = memChList_Displayed_M_V_MouseDown_Action_MCh;
            memChList_M_V_MouseDown_ActionTable[1][3] = memChList_Displayed_M_V_MouseDown_Action_MChTag;
            memChList_M_V_MouseDown_ActionTable[1][4] = memChList_Displayed_M_V_MouseDown_Action_MT;
            memChList_M_V_MouseDown_ActionTable[1][5] = memChList_Displayed_M_V_MouseDown_Action_Pms;
            memChList_M_V_MouseDown_ActionTable[1][6] = memChList_Displayed_M_V_MouseDown_Action_Emg;

            // M_V_FT710 mouse down, the last of the twelve tables. Once these 14 slots are set,
            // every [row][column] pair the closures can select in the range 0..1 by 0..6 holds a
            // handler.
            memChList_M_V_FT710_MouseDown_ActionTable[0][0] = memChList_Not_Displayed_M_V_FT710_MouseDown_Action_Vfo;
            memChList_M_V_FT710_MouseDown_ActionTable[0][1] = memChList_Not_Displayed_M_V_FT710_MouseDown_Action_Qmb;
            memChList_M_V_FT710_MouseDown_ActionTable[0][2] = memChList_Not_Displayed_M_V_FT710_MouseDown_Action_MCh;
            memChList_M_V_FT710_MouseDown_ActionTable[0][3] = memChList_Not_Displayed_M_V_FT710_MouseDown_Action_MChTag;
            memChList_M_V_FT710_MouseDown_ActionTable[0][4] = memChList_Not_Displayed_M_V_FT710_MouseDown_Action_MT;
            memChList_M_V_FT710_MouseDown_ActionTable[0][5] = memChList_Not_Displayed_M_V_FT710_MouseDown_Action_Pms;
            memChList_M_V_FT710_MouseDown_ActionTable[0][6] = memChList_Not_Displayed_M_V_FT710_MouseDown_Action_Emg;
            memChList_M_V_FT710_MouseDown_ActionTable[1][0] = memChList_Displayed_M_V_FT710_MouseDown_Action_Vfo;
            memChList_M_V_FT710_MouseDown_ActionTable[1][1] = memChList_Displayed_M_V_FT710_MouseDown_Action_Qmb;
            memChList_M_V_FT710_MouseDown_ActionTable[1][2] = memChList_Displayed_M_V_FT710_MouseDown_Action_MCh;
            memChList_M_V_FT710_MouseDown_ActionTable[1][3] = memChList_Displayed_M_V_FT710_MouseDown_Action_MChTag;
            memChList_M_V_FT710_MouseDown_ActionTable[1][4] = memChList_Displayed_M_V_FT710_MouseDown_Action_MT;
            memChList_M_V_FT710_MouseDown_ActionTable[1][5] = memChList_Displayed_M_V_FT710_MouseDown_Action_Pms;
            memChList_M_V_FT710_MouseDown_ActionTable[1][6] = memChList_Displayed_M_V_FT710_MouseDown_Action_Emg;
        }


        /// <summary>
        /// Wires the four buttons of channel ch: eight mouse handlers, plus long-press settings and
        /// a tick callback for each button. Every lambda captures ch, so each channel's buttons
        /// pass their own index to the handlers. Mouse handlers are added with +=, so calling this
        /// twice for one channel makes each mouse event dispatch twice, whereas PressTimerTickEvent
        /// is assigned and simply replaced.
        /// </summary>
        private void setup_MemButton(int ch)
        {
            // Example: if GetActionIndexFromMemChListVisible() returns 1 and (int)mode[ch] is 2, a
            // left press on VM calls memChList_Displayed_VM_MouseDown_Action_MCh(ch). Both indices
            // are computed at press time, not when this handler is attached.
            OpeButtons[ch].VM_Button.MouseDown += new MouseEventHandler(
                (object so, MouseEventArgs ea)=>
                {
                    // Right and middle presses return here, so only the left button reaches the
                    // table.
                    if( ea.Button != MouseButtons.Left ) return;
                    memChList_VM_MouseDown_ActionTable[GetActionIndexFromMemChListVisible()][(int)mode[ch]](ch);
                }
            );

            // V_M mouse down follows the same pattern, with the same left-button filter.
            OpeButtons[ch].V_M_Button.MouseDown += new MouseEventHandler(
                (object so, MouseEventArgs ea) =>
                {
                    if (ea.Button != MouseButtons.Left) return;
                    memChList_V_M_MouseDown_ActionTable[GetActionIndexFromMemChListVisible()][(int)mode[ch]](ch);
                }
            );

            // M_V mouse down, identical in form to the two handlers above.
            OpeButtons[ch].M_V_Button.MouseDown += new MouseEventHandler(
                (object so, MouseEventArgs ea) =>
                {
                    if (ea.Button != MouseButtons.Left) return;
                    memChList_M_V_MouseDown_ActionTable[GetActionIndexFromMemChListVisible()][(int)mode[ch]](ch);
                }
            );

            // M_V_FT710 mouse down, the last of the four MouseDown wirings.
            OpeButtons[ch].M_V_FT710_Button.MouseDown += new MouseEventHandler(
                (object so, MouseEventArgs ea) =>
                {
                    if (ea.Button != MouseButtons.Left) return;
                    memChList_M_V_FT710_MouseDown_ActionTable[GetActionIndexFromMemChListVisible()][(int)mode[ch]](ch);
                }
            );

            // VM click handler. Unlike the MouseDown handlers, it does not test ea.Button, so it
            // dispatches for whichever button raised MouseClick.
            OpeButtons[ch].VM_Button.MouseClick += new MouseEventHandler(
                (object so, MouseEventArgs ea)=>
                {
                    // When SPLIT_Button.ON is set and modelParam.radio is RadioType.FT710, the
                    // click goes to Split_Clicked instead of the table. With split off, or with
                    // any other radio, it falls through to the VM click table.
                    if( AppToolButtons.SPLIT_Button.ON && modelParam.radio == RadioType.FT710 )
                    {
                        Split_Clicked();
                        // Without this return, the VM click table entry would also run after
                        // Split_Clicked.
                        return;
                    }
                    memChList_VM_Click_ActionTable[GetActionIndexFromMemChListVisible()][(int)mode[ch]](ch);
                }
            );

            // V_M click uses the same SPLIT/FT710 diversion as VM.
            OpeButtons[ch].V_M_Button.MouseClick += new MouseEventHandler(
                (object so, MouseEventArgs ea) =>
                {
                    if (AppToolButtons.SPLIT_Button.ON && modelParam.radio == RadioType.FT710)
                    {
                        Split_Clicked();
                        return;
                    }
                    memChList_V_M_Click_ActionTable[GetActionIndexFromMemChListVisible()][(int)mode[ch]](ch);
                }
            );

            // M_V click goes straight to its table, without the SPLIT/FT710 check that the other
            // three click handlers make.
            OpeButtons[ch].M_V_Button.MouseClick += new MouseEventHandler(
                (object so, MouseEventArgs ea) =>
                {
                    memChList_M_V_Click_ActionTable[GetActionIndexFromMemChListVisible()][(int)mode[ch]](ch);
                }
            );

            // M_V_FT710 click applies the same diversion as VM and V_M before reaching its own
            // table.
            OpeButtons[ch].M_V_FT710_Button.MouseClick += new MouseEventHandler(
                (object so, MouseEventArgs ea) =>
                {
                    if (AppToolButtons.SPLIT_Button.ON && modelParam.radio == RadioType.FT710)
                    {
                        Split_Clicked();
                        return;
                    }
                    memChList_M_V_FT710_Click_ActionTable[GetActionIndexFromMemChListVisible()][(int)mode[ch]](ch);
                }
            );

            // All four buttons get the same three settings: an Interval of 500 in the button's own
            // units, LongPressEnable on, and ClickMaskAfterLongPress on. The long-press behaviour
            // itself lives in the button type, and this file only supplies the tick callback.
            OpeButtons[ch].VM_Button.Interval = 500;
            OpeButtons[ch].VM_Button.LongPressEnable = true;
            OpeButtons[ch].VM_Button.ClickMaskAfterLongPress = true;
            // The tick callback receives the pressing control and casts it to Y6Button to call
            // StopTimer, then dispatches through the long-press table. StopTimer runs first, so
            // the table handler runs only after the timer has been told to stop.
            OpeButtons[ch].VM_Button.PressTimerTickEvent = new Action<APaintCtrl>
                (
                    (APaintCtrl so)=>
                    {
                        Y6Button b = so as Y6Button;
                        b.StopTimer();
                        // VM long press has no SPLIT check, so it always reaches its table.
                        memChList_VM_LongPress_ActionTable[GetActionIndexFromMemChListVisible()][(int)mode[ch]](ch);
                    }
                );

            OpeButtons[ch].V_M_Button.Interval = 500;
            OpeButtons[ch].V_M_Button.LongPressEnable = true;
            OpeButtons[ch].V_M_Button.ClickMaskAfterLongPress = true;
            // V_M long press uses the same timer settings as VM, but its callback adds the
            // SPLIT/FT710 diversion.
            OpeButtons[ch].V_M_Button.PressTimerTickEvent = new Action<APaintCtrl>
                (
                    (APaintCtrl so) =>
                    {
                        Y6Button b = so as Y6Button;
                        b.StopTimer();
                        // This check comes after StopTimer, so the timer is stopped whether the
                        // press ends in Split_Clicked or in the table.
                        if(AppToolButtons.SPLIT_Button.ON && modelParam.radio == RadioType.FT710 )
                        {
                            Split_Clicked();
                            return;
                        }
                        memChList_V_M_LongPress_ActionTable[GetActionIndexFromMemChListVisible()][(int)mode[ch]](ch);
                    }
                );

            OpeButtons[ch].M_V_Button.Interval = 500;
            OpeButtons[ch].M_V_Button.LongPressEnable = true;
            OpeButtons[ch].M_V_Button.ClickMaskAfterLongPress = true;
            // M_V tick callback: StopTimer, then the table lookup, with no SPLIT check, matching
            // its click handler.
            OpeButtons[ch].M_V_Button.PressTimerTickEvent = new Action<APaintCtrl>
                (
                    (APaintCtrl so) =>
                    {
                        Y6Button b = so as Y6Button;
                        b.StopTimer();
                        memChList_M_V_LongPress_ActionTable[GetActionIndexFromMemChListVisible()][(int)mode[ch]](ch);
                    }
                );

            OpeButtons[ch].M_V_FT710_Button.Interval = 500;
            OpeButtons[ch].M_V_FT710_Button.LongPressEnable = true;
            OpeButtons[ch].M_V_FT710_Button.ClickMaskAfterLongPress = true;
            // M_V_FT710 tick callback, shaped like the V_M one: stop the timer, divert to
            // Split_Clicked under SPLIT/FT710, otherwise dispatch.
            OpeButtons[ch].M_V_FT710_Button.PressTimerTickEvent = new Action<APaintCtrl>
                (
                    (APaintCtrl so) =>
                    {
                        Y6Button b = so as Y6Button;
                        b.StopTimer();
                        if (AppToolButtons.SPLIT_Button.ON && modelParam.radio == RadioType.FT710)
                        {
                            Split_Clicked();
                            return;
                        }
                        // Reached only with split off or a radio other than RadioType.FT710. The
                        // row and column are again read when the timer ticks, not when the button
                        // was wired.
                        memChList_M_V_FT710_LongPress_ActionTable[GetActionIndexFromMemChListVisible()][(int)mode[ch]](ch);
                    }
                );
        }
    }
}
