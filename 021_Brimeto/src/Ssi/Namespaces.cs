// Namespaces that files of this assembly import with a using directive but that hold no type
// here. Declaring them lets those using directives resolve; they add no type.
namespace Brimeto.Ssi.Driver.XNPCommon.Core { }
namespace Brimeto.Ssi.Driver.XNPCommon.DeviceDriver { }
namespace Brimeto.Ssi.Driver.XNPCommon.Types { }
namespace Brimeto.Ssi.DataCollection { }
namespace Brimeto.Ssi.Interface { }
