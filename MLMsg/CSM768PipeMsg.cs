/*
 * Packs five integer quality levels into a pipe message and converts them to and from a flat byte
 * array. ConvertToByte writes three header ints (type, direction, status) and then the five
 * levels. The byte-array constructor reads them back at the offsets named by MLMSBuffIdx and
 * MLMSBuffIdx_SM768. The two paths agree only while the append order matches those enum offsets.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace MLMsg
{
    /*-----------------------------------------------*/
    public class CSM768Quality
    {
        /// <summary>
        /// Each level is a plain int with no range check, so any value passes through serialization
        /// unchanged.
        /// </summary>
        public int QualityForNetTopHigh;
        public int QualityForNetTopLow;
        public int QualityForNetVidHigh;
        public int QualityForNetVidLow;
        public int ReEncodeQulity;
        public CSM768Quality()
        {
            this.QualityForNetTopHigh = 80;
            this.QualityForNetTopLow = 80;
            this.QualityForNetVidHigh = 80;
            this.QualityForNetVidLow = 70;
            this.ReEncodeQulity = 80;

        }

        /// <summary>
        /// Arguments map in order to top-high, top-low, video-high, video-low and re-encode, which
        /// is the order the byte-array constructor passes them.
        /// </summary>
        public CSM768Quality(int In_TopHigh, int In_TopLow, int In_VidH, int In_vidL,int reEncode)
        {
            this.QualityForNetTopHigh = In_TopHigh;
            this.QualityForNetTopLow = In_TopLow;
            this.QualityForNetVidHigh = In_VidH;
            this.QualityForNetVidLow = In_vidL;
            this.ReEncodeQulity = reEncode;
        }
    }
    /*------------------------------------------------*/
    public class CSM768PipeMsg : CPipeMsg
    {
        /// <summary>
        /// Offsets follow the header at 4-byte steps: 12, 16, 20, 24, 28. ConvertToByte must append
        /// the fields in this same order.
        /// </summary>
        public enum MLMSBuffIdx_SM768
        {
            /// <summary>
            /// Each later member adds sizeof(int), which is 4, so idx_ReEncode sits 16 bytes past
            /// idx_QTopHigh and the last field ends 20 bytes after it.
            /// </summary>
            idx_QTopHigh = (int)MLMSBuffIdx.idx_subclassStart,
            idx_QTopLow = idx_QTopHigh + sizeof(int),
            idx_QVidHigh = idx_QTopLow + sizeof(int),
            idx_QVidLow = idx_QVidHigh + sizeof(int),
            idx_ReEncode = idx_QVidLow + sizeof(int)

        }
        /*------------------------------------*/
        public CSM768Quality mQuality;
        public CSM768PipeMsg( 
            CPipeMsg.MLPipeMsgType In_mMsgType, 
            CPipeMsg.MLMsgDirection In_Direction ) 
            : base( In_mMsgType, In_Direction )
        {
            // Starts from the default levels 80, 80, 80, 70, 80 rather than zeros.
            this.mQuality = new CSM768Quality();
        }

        public CSM768PipeMsg(
            CPipeMsg.MLPipeMsgType In_mMsgType,
            CPipeMsg.MLMsgDirection In_Direction,
            CPipeMsg.MLMSStatus In_status,
            CSM768Quality In_quality  )
            : base(In_mMsgType, In_Direction)
        {
            // The quality object is stored by reference, so later changes the caller makes to it
            // show up in ConvertToByte.
            this.mQuality = In_quality;
            this.status = In_status;
        }

        /*---------------------------------*/
        public CSM768PipeMsg(byte[] data)
        {
            // BitConverter reads in the machine's byte order, so the buffer must come from a
            // machine with the same endianness. A buffer too short to hold four bytes at any of
            // these offsets makes ToInt32 throw.
            this.mMsgType = (CPipeMsg.MLPipeMsgType)BitConverter.ToInt32( data, (int) MLMSBuffIdx.idx_Type );
            this.mMsgDirection = (CPipeMsg.MLMsgDirection)BitConverter.ToInt32( data, (int)MLMSBuffIdx.idx_dir);
            this.status = (CPipeMsg.MLMSStatus)BitConverter.ToInt32( data, (int)MLMSBuffIdx.idx_status);

            this.mQuality = new CSM768Quality(
                BitConverter.ToInt32( data, (int)MLMSBuffIdx_SM768.idx_QTopHigh ),
                BitConverter.ToInt32(data, (int)MLMSBuffIdx_SM768.idx_QTopLow),
                BitConverter.ToInt32(data, (int)MLMSBuffIdx_SM768.idx_QVidHigh),
                BitConverter.ToInt32(data, (int)MLMSBuffIdx_SM768.idx_QVidLow),
                BitConverter.ToInt32(data, (int)MLMSBuffIdx_SM768.idx_ReEncode));

        }

        /*----------------------------------------------------*/
        public override byte[] ConvertToByte()
            {
            // Example: with the default levels, the result is the 12 header bytes followed by 80,
            // 80, 80, 70 and 80 as four-byte ints, 32 bytes in all.
            List<byte> arrayBytes = new List<byte>();
            arrayBytes.AddRange( BitConverter.GetBytes((int)this.mMsgType));
            arrayBytes.AddRange( BitConverter.GetBytes((int)this.mMsgDirection));
            arrayBytes.AddRange( BitConverter.GetBytes((int)this.status));

            arrayBytes.AddRange( BitConverter.GetBytes(this.mQuality.QualityForNetTopHigh));
            arrayBytes.AddRange( BitConverter.GetBytes(this.mQuality.QualityForNetTopLow));
            arrayBytes.AddRange( BitConverter.GetBytes(this.mQuality.QualityForNetVidHigh));
            arrayBytes.AddRange( BitConverter.GetBytes(this.mQuality.QualityForNetVidLow));
            arrayBytes.AddRange( BitConverter.GetBytes(this.mQuality.ReEncodeQulity));
            
            return arrayBytes.ToArray();
            }
        }
    }
