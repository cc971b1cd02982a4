// Namespaces that the generated files import with a using directive but that hold no type of
// this assembly. Declaring them lets those using directives resolve.
namespace Brimeto.Types.CalrivoType.ConvertTypes { }
namespace Brimeto.Types.CalrivoType.Fi { }
namespace Brimeto.Types.CalrivoType.Traits { }
namespace Brimeto.Types.CalrivoType.Tsip { }
namespace Brimeto.Types.Collections { }
namespace Brimeto.Types.Data { }
namespace Brimeto.Types.Geodetic { }
namespace Brimeto.Types.MetaInformation { }
namespace Brimeto.Types.ScriptParser { }
namespace Brimeto.Types.Serializers.Brimeto98 { }
namespace Brimeto.Types.Serializers.Devices { }
namespace Brimeto.Types.Serializers.IntelSerial { }
namespace Brimeto.Types.Taskprocessing { }
namespace Brimeto.Types.XnpProtocol.Supervisor { }
