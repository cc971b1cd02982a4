/*
 * Holds an XNP link description together with the PIN and PUK strings used with it.
 */
using Brimeto.Xnp.Wrapper;

namespace Brimeto.Ssi.Driver.XNPCommon {
    internal class LinkInfo {
        private string _pin;
        private string _puk;
        private XnpLinkInfo _xnpLinkInfo;

        public LinkInfo(XnpLinkInfo xnpLinkInfo, string pin, string puk) {
            XnpLinkInfo = xnpLinkInfo;
            Pin = pin;
            Puk = puk;
        }

        public string Pin {
            get { return _pin; }
            set { _pin = value; }
        }

        public string Puk {
            get { return _puk; }
            set { _puk = value; }
        }

        public XnpLinkInfo XnpLinkInfo {
            get { return _xnpLinkInfo; }
            // The link can only be set through the constructor, while PIN and PUK stay writable.
            private set { _xnpLinkInfo = value; }
        }
    }
}
