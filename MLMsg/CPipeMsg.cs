/*
 * Packs a pipe message header into bytes and reads it back. ConvertToByte writes the type,
 * direction and status as three 4-byte ints, and the byte-array constructor reads them from the
 * same offsets, so both sides must keep that field order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace MLMsg
{
public class CPipeMsg
    {
        public static string PipeName = "MLMSMsgPipe";
        /// <summary>
        /// With the parameterless constructor this stays at the enum's zero value, Standby.
        /// </summary>
        public CPipeMsg.MLPipeMsgType mMsgType;
        public CPipeMsg.MLMsgDirection mMsgDirection;
        /// <summary>
        /// The two-argument constructor leaves this at undefined.
        /// </summary>
        public CPipeMsg.MLMSStatus status = CPipeMsg.MLMSStatus.undefined;
        public CPipeMsg()
        {
        }

        public CPipeMsg(
            CPipeMsg.MLPipeMsgType In_type, 
            CPipeMsg.MLMsgDirection In_direction )
        {
            this.mMsgType = In_type;
            this.mMsgDirection = In_direction;
        }
        /*----------*/
        public CPipeMsg(byte[] data)
        {
            // data must hold at least 12 bytes, or BitConverter throws. The enum casts are
            // unchecked, so an int outside an enum's range is kept as it is.
            this.mMsgType = (CPipeMsg.MLPipeMsgType)BitConverter.ToInt32(data, 0);
            this.mMsgDirection = (CPipeMsg.MLMsgDirection)BitConverter.ToInt32(data, 4);
            this.status = (CPipeMsg.MLMSStatus)BitConverter.ToInt32(data, 8);
        }
        /*----------*/
        public virtual byte[] ConvertToByte()
        {
            // The base result is 12 bytes in the machine's byte order. For example, GetSMIQuality,
            // ToService, OK_0 gives 01 00 00 00 01 00 00 00 00 00 00 00 on little-endian.
            List<byte> arrayBytes = new List<byte>();
            arrayBytes.AddRange( BitConverter.GetBytes( (int)this.mMsgType ));
            arrayBytes.AddRange( BitConverter.GetBytes( (int) this.mMsgDirection ));
            arrayBytes.AddRange( BitConverter.GetBytes( (int) this.status ));

            return arrayBytes.ToArray();
        }
        /*-------------------------------------------*/
        public enum MLMSBuffIdx
        {
            idx_Type =0,
            idx_dir=4,
            idx_status=8,
            /// <summary>
            /// This is the first offset past the three header ints (3 × 4 = 12).
            /// </summary>
            idx_subclassStart=12
        }
        /*-------------------------------------------*/
        public enum MLPipeMsgType
        {
            Standby,  //default
            GetSMIQuality,
            SetSMIQuality,
            DisableSMIAudio,
            CheckNetAdpaterPower,
            ResetVirtualHub,
            undefined
        }
        /*--------------------------------------------*/
        public enum MLMsgDirection
        {
            ToApp,
            ToService
        }
        /*--------------------------------------------*/

        public enum MLMSStatus
        {
            OK_0,
            fail_getRegErr,
            fail,
            No_ini_file,
            No_service,
            IsDoSetting,
            undefined
        }
    }
}
