using System;
using AlneLia;
using MLMsg;

namespace WiFiDock
{
    /// <summary>
    /// The image quality settings of the dock's SM768 display chip, kept in the [SMI] section of
    /// Setting.ini: whether they are on offer, the current value and the three presets.
    /// </summary>
    public class DockQuality
    {
        #region Members
        public bool isQualitySetting = false;
        public int SMI_QualityCur = 0;
        public int SMI_QualityMin = 0;
        public int SMI_QualityMid = 0;
        public int SMI_QualityMax = 0;
        #endregion

        #region Functions
        public void getQualitySettings()
        {
            isQualitySetting = SetupIni.GetIniBool("SMI", "QualitySetting");
        }

        public void getSMI_QualityCur()
        {
            SMI_QualityCur = SetupIni.GetIniInt("SMI", "QualityCur");
        }

        public void getQualityMMM()
        {
            SMI_QualityMin = SetupIni.GetIniInt("SMI", "QualityMin");
            SMI_QualityMid = SetupIni.GetIniInt("SMI", "QualityMid");
            SMI_QualityMax = SetupIni.GetIniInt("SMI", "QualityMax");
        }

        /// <summary>
        /// Caps the four network qualities of the block at its ReEncodeQulity, so that none is
        /// above it when the block is sent; lower values are kept.
        /// </summary>
        public void CheckImgQuality_tmp(CSM768Quality quality)
        {
            quality.QualityForNetTopHigh = Math.Min(quality.QualityForNetTopHigh, quality.ReEncodeQulity);
            quality.QualityForNetTopLow = Math.Min(quality.QualityForNetTopLow, quality.ReEncodeQulity);
            quality.QualityForNetVidHigh = Math.Min(quality.QualityForNetVidHigh, quality.ReEncodeQulity);
            quality.QualityForNetVidLow = Math.Min(quality.QualityForNetVidLow, quality.ReEncodeQulity);
            Console.WriteLine("[INFO] SM768 quality: TopH=" + quality.QualityForNetTopHigh + " TopL=" + quality.QualityForNetTopLow
                + " VidH=" + quality.QualityForNetVidHigh + " VidL=" + quality.QualityForNetVidLow + " ReEncode=" + quality.ReEncodeQulity);
        }
        #endregion
    }
}
