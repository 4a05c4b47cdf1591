/*
 * Holds a dialog's progress, failure and sending panels, buttons and date label, together with a
 * recorded time. The initial dtLastSentData is only a default; isSetDateTime becomes true once
 * either SetDateTime overload stores the current time or a given one.
 */
using System;

namespace ZalsaRen
{
    internal class SendingDataDialog
    {
        public DateTime dtLastSentData = new DateTime(2019, 10, 10, 10, 10, 0, 0);
        public WellavioLabelFixPitch lblLastSentDataDateTime;

        public MySelect_MListSendingDataButtons SelectButtons;

        public WellavioPanel ProgressBackImage;
        public WellavioPanel ProgressImage;
        public WellavioPanel FailedMaruImage;
        public WellavioPanel FailedTextImage;
        public WellavioPanel SendingDataImage;
        public bool isSetDateTime { get; set; } = false;

        public void SetDateTime()
        {
            dtLastSentData = DateTime.Now;
            isSetDateTime = true;
        }

        public void SetDateTime(DateTime dateTime)
        {
            dtLastSentData = dateTime;
            isSetDateTime = true;
        }
    }
}
