/*
 * Holds one capability: code, vendor and name are fixed at construction, while Description is a
 * settable string that stays null until assigned.
 */
namespace GalreRo.RemoteCoreSDK.Viewer.Protocol
{
    /**
     * Container class for capability information.
     */
    public class CapabilityInfo
    {
        private readonly uint code;
        private readonly string vendor; //4-byte
        private readonly string name; //8-byte utf-8 description

        public uint Code { get { return code; } }

        public string Vendor { get { return vendor; } }

        public string Name { get { return name; } }
        public string Description { get; set; }

        public CapabilityInfo(uint code, string vendor, string name)
        {
            this.code = code;
            this.vendor = vendor;
            this.name = name;
        }
    }
}
