/*
 * Turns a device index into the group of message IDs for that device, so callers can test incoming
 * messages against one set of fields whatever device they use. Select stores the device as an int
 * and overwrites the five IDs with that device's open, close, connect, health and data answers. As
 * a struct it is copied by value, so a copy keeps its own selection.
 */
namespace ZalsaRen
{
    struct SelectableDevice
    {
        /// <summary>
        /// Holds the RemoteShare.device_index_n value as an int, assigned by Select for any device.
        /// </summary>
        public int Dev;
        /// <summary>
        /// Each holds a RemoteShare.message_id_n value cast to int; all five are set together by
        /// one case of Select.
        /// </summary>
        public int MID_OpenAns, MID_CloseAns, MID_ConnectAns, MID_HealthAns, MID_Data;
        /// <summary>
        /// For a device outside the five listed cases, Dev is still updated but the five message
        /// IDs keep their previous values. On a fresh struct those values are zero.
        /// </summary>
        public void Select(RemoteShare.device_index_n dev){
            Dev = (int)dev;
            switch (dev)
            {
                case RemoteShare.device_index_n.USB_CAT:
                    MID_OpenAns = (int)RemoteShare.message_id_n.MID_CAT_OPEN_ANS;
                    MID_CloseAns = (int)RemoteShare.message_id_n.MID_CAT_CLOSE_ANS;
                    MID_ConnectAns = (int)RemoteShare.message_id_n.MID_CAT_CONNECT_ANS;
                    MID_HealthAns = (int)RemoteShare.message_id_n.MID_CAT_HELTH_ANS;
                    MID_Data = (int)RemoteShare.message_id_n.MID_CAT_DATA;
                    break;
                case RemoteShare.device_index_n.USB_AUDIO:
                    MID_OpenAns = (int)RemoteShare.message_id_n.MID_USB_AUDIO_OPEN_ANS;
                    MID_CloseAns = (int)RemoteShare.message_id_n.MID_USB_AUDIO_CLOSE_ANS;
                    MID_ConnectAns = (int)RemoteShare.message_id_n.MID_USB_AUDIO_CONNECT_ANS;
                    MID_HealthAns = (int)RemoteShare.message_id_n.MID_USB_AUDIO_HELTH_ANS;
                    MID_Data = (int)RemoteShare.message_id_n.MID_USB_AUDIO_DATA;
                    break;
                case RemoteShare.device_index_n.ANALOG_AUDIO:
                    MID_OpenAns = (int)RemoteShare.message_id_n.MID_ANALOG_AUDIO_OPEN_ANS;
                    MID_CloseAns = (int)RemoteShare.message_id_n.MID_ANALOG_AUDIO_CLOSE_ANS;
                    MID_ConnectAns = (int)RemoteShare.message_id_n.MID_ANALOG_AUDIO_CONNECT_ANS;
                    MID_HealthAns = (int)RemoteShare.message_id_n.MID_ANALOG_AUDIO_HELTH_ANS;
                    MID_Data = (int)RemoteShare.message_id_n.MID_ANALOG_AUDIO_DATA;
                    break;
                case RemoteShare.device_index_n.LOOPBACK_AUDIO:
                    MID_OpenAns = (int)RemoteShare.message_id_n.MID_LGB_AUDIO_OPEN_ANS;
                    MID_CloseAns = (int)RemoteShare.message_id_n.MID_LGB_AUDIO_CLOSE_ANS;
                    MID_ConnectAns = (int)RemoteShare.message_id_n.MID_LGB_AUDIO_CONNECT_ANS;
                    MID_HealthAns = (int)RemoteShare.message_id_n.MID_LGB_AUDIO_HELTH_ANS;
                    MID_Data = (int)RemoteShare.message_id_n.MID_LGB_AUDIO_DATA;
                    break;
                case RemoteShare.device_index_n.RS232C_CAT:
                    MID_OpenAns = (int)RemoteShare.message_id_n.MID_RS232C_CAT_OPEN_ANS;
                    MID_CloseAns = (int)RemoteShare.message_id_n.MID_RS232C_CAT_CLOSE_ANS;
                    MID_ConnectAns = (int)RemoteShare.message_id_n.MID_RS232C_CAT_CONNECT_ANS;
                    MID_HealthAns = (int)RemoteShare.message_id_n.MID_RS232C_CAT_HELTH_ANS;
                    MID_Data = (int)RemoteShare.message_id_n.MID_RS232C_CAT_DATA;
                    break;
            }
        }


    }
}
