/*
 * Holds a dialog's progress and failure panels, buttons and date label, together with a recorded
 * time. The initial dtLastGotData is only a default; isSetDateTime becomes true once either
 * SetDateTime overload stores the current time or a given one.
 */
using System;

namespace ZalsaRen
{
    internal class GettingDataDialog
    {
        public DateTime dtLastGotData = new DateTime(2019, 1, 1, 10, 10, 0, 0);
        public WellavioLabelFixPitch lblLastGotDataDateTime;

        public MySelect_MListGettingDataButtons SelectButtons;

        public WellavioPanel ProgressBackImage;
        public WellavioPanel ProgressImage;
        public WellavioPanel FailedMaruImage;
        public WellavioPanel FailedTextImage;

        public bool isSetDateTime { get; set; } = false;

        public void SetDateTime()
        {
            dtLastGotData = DateTime.Now;
            isSetDateTime = true;
        }

        public void SetDateTime(DateTime dateTime)
        {
            dtLastGotData = dateTime;
            isSetDateTime = true;
        }
    }
}
