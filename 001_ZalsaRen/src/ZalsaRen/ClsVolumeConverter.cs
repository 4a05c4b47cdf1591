/*
 * Small helpers: a volume curve table, a connection settings record, converters from control
 * indices to notch, contour and APF values, and a base class that keeps a cloned byte buffer and
 * prints it as hex text.
 */
using System;
using System.Windows.Forms;

namespace ZalsaRen {
    class VolumeConverter {
        /// <summary>
        /// Maps a position from 0 to 100 to a gain from 0 to 1. It takes the exponential
        /// 10^(beta*(pos-100)) and subtracts a linear term that cancels the curve's value at
        /// position 0. With alpha 0.2, position 0 gives 0, 50 gives about 0.227 and 100 gives 1;
        /// alpha 1 gives a straight line, pos/100. Alpha must be above 0 for Log10.
        /// </summary>
        public static double CalcVolume(int vol_pos, double alpha) {
            double beta = Math.Log10(alpha) / -0.6 / 100.0;
            double tmp1 = Math.Pow(10, beta * -100);
            double tmp2 = (1 - vol_pos / 100.0) * tmp1;
            double tmp3 = Math.Pow(10, beta * (vol_pos - 100));
            double val4 = tmp3 - tmp2;
            return val4;
        }
        /// <summary>
        /// Index i holds the gain for position i, from 0 through 100.
        /// </summary>
        public static double[] CreateVolumeList(double alpha = 0.2) {
            double[] volume_list = new double[101];
            for (int i = 0; i <= 100; i++) {
                volume_list[i] = CalcVolume(i, alpha);
            }
            return volume_list;
        }
    }

    class clsConnectionSetup {
        public string Transceiver;
        public string User;
        public string Password;
        public string RemoteAddress;
        public int ControlPort;
        public int CATPort;
        public int AudioPort;
        public int ScopePort;
        public int AudioQuality;
        public int AudioSendBufSize;
        public int AudioRecvBufSize;
    }
    class clsNOTCH {
        public const int NOTCH_VALUE_MIN = 1;
        public const int NOTCH_VALUE_MAX = 320;
        private const int NOTCH_K = 10;

        /// <summary>
        /// Multiplies the index by 10, so index 32 gives 320.
        /// </summary>
        public static int IndexToVal(int index) {
            int tmpVal = 0;
            tmpVal = index * NOTCH_K;
            return tmpVal;
        }
    }
    class clsCONT {
        public const int CONT_VALUE_MIN = 50;
        public const int CONT_VALUE_MAX = 3200;
        public const int CONT_VALUE_STEP = 50;

        public static int IndexToVal(int index) {
            int tmpVal = 0;
            tmpVal = index;
            return tmpVal;
        }
    }
    class clsAPF {
        public const int APF_VALUE_MIN = -250;
        public const int APF_VALUE_MAX = 250;
        public const int APF_INDEX_MIN = 0;
        public const int APF_INDEX_MAX = 50;
        private const int APF_K = 10;

        /// <summary>
        /// Index 0 gives -250, 25 gives 0 and 50 gives 250. ValToIndex reverses this with integer
        /// division that truncates, so -245 maps back to index 0.
        /// </summary>
        public static int IndexToVal(int index) {
            return index * APF_K + APF_VALUE_MIN;
        }
        public static int ValToIndex(int apf_val) {
            return (apf_val - APF_VALUE_MIN) / APF_K;
        }
    }

    class clsMemDataBase {
        private clsBytePtr m_BytePtr;

        public clsMemDataBase() {
            m_BytePtr = null;
        }
        public clsMemDataBase(byte[] srcData) {
            SetData(srcData); 
        }
        public byte[] GetData() {
            if (m_BytePtr != null) return m_BytePtr.ByteBuff;
            return null;
        }
        public void SetData(byte[] srcData) {
            // Clones the input so later changes by the caller do not reach this object; a null
            // array throws here.
            m_BytePtr = new clsBytePtr((byte[])srcData.Clone(), 0);
        }
        /// <summary>
        /// Reports only whether data has been set, not what it contains.
        /// </summary>
        public bool DataValidation() {
            if (m_BytePtr == null) return false;
            return true;
        }

        public clsBytePtr DataPtr { get { return m_BytePtr; } }

        public virtual string Stat() {
            string strData = "*";
            return strData;
        }

        public static string BasicFormat(string strName, Object Val) {
            String strData = "";

            System.Type strType = Val.GetType();

            switch (strType.Name.ToUpper()) {
                case "STRING": strData = strName + " = " + Val; break;
                case "BYTE": strData = strName + " = " + Convert.ToByte(Val).ToString("X2") + " {\"" + Convert.ToByte(Val).ToString() + "\"}"; break;
                case "UINT16": strData = strName + " = " + Convert.ToUInt16(Val).ToString("X4") + " {\"" + Convert.ToUInt16(Val).ToString() + "\"}"; break;
                case "UINT32": strData = strName + " = " + Convert.ToUInt32(Val).ToString("X8") + " {\"" + Convert.ToUInt32(Val).ToString() + "\"}"; break;
                default: strData = strName + " = " + Val; break;
            }
            return strData;
        }

        /// <summary>
        /// Joins every byte as two hex digits with no separator, so bytes 0x01 and 0xAB give
        /// "01AB". SetData must run first, or m_BytePtr is null and this throws.
        /// </summary>
        public virtual string FormatString() {
            string strData = "";

            foreach (byte i in m_BytePtr.ByteBuff) {
                strData = strData + i.ToString("X2");
            }

            return strData;
        }
    }
}
