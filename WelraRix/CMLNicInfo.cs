
/*
 * Holds identifying details of one network adapter; the constructor fills name, ID, both interface
 * indexes and description, while MAC and status stay null unless set later.
 */
namespace WelraRix
{
    public class CMLNicInfo
    {
        #region Members
        public string name ; //1GT$-5203
        public string Id ; // ID
        public string MAC ; // 24-50-31-D5-A4-05
        public string status ; // unmanaged
        public int NetIFIdx;
        public int wlanClientIFIdx;
        public string NICDescription; 
        #endregion

        #region Functions


        public CMLNicInfo(string In_name, string In_Id, int In_Idx, int In_wlanClientIFIdx, string In_NICDescription)
        {
            name = In_name;
            Id = In_Id;
            NetIFIdx = In_Idx;
            wlanClientIFIdx = In_wlanClientIFIdx;
            NICDescription = In_NICDescription;
        }
        #endregion



    }
}
