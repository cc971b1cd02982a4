using System;

namespace Brimeto.Types
{
    /// <summary>
    /// This attribute allows you to attribute an assembly as implementing a protocol with the specified name and type
    /// </summary>
    [AttributeUsage(AttributeTargets.Assembly, AllowMultiple = true)]
    class ProtocolAttribute : Attribute
    {
        /// <summary>
        /// Both members have public setters, so the attribute works with named arguments as well as
        /// with the two-argument constructor. AllowMultiple lets one assembly declare several
        /// protocols.
        /// </summary>
        string m_Name;
        Type m_ProtocolType;

        public string Name { get { return m_Name; } set { m_Name = value; } }
        public Type ProtocolType { get { return m_ProtocolType; } set { m_ProtocolType = value; } }

        public ProtocolAttribute() { }
        public ProtocolAttribute(string name, Type protocolType)
        {
            Name = name;
            ProtocolType = protocolType;
        }
    }

    /// <summary>
    /// This attribute allows you to attribute an assembly as being valid for a certain platform
    /// </summary>
    [AttributeUsage(AttributeTargets.Assembly, AllowMultiple = false)]
    class FrameworkPlatformAttribute : Attribute
    {
        /// <summary>
        /// AllowMultiple is false, so an assembly can declare only one platform.
        /// </summary>
        FrameworkPlatforms m_Platform;

        public FrameworkPlatforms Platform { get { return m_Platform; } set { m_Platform = value; } }

        public FrameworkPlatformAttribute() { }
        public FrameworkPlatformAttribute(FrameworkPlatforms platform)
        {
            Platform = platform;
        }
    }

    /// <summary>
    /// This attribute allows you to attribute an assembly as implementing a protocol interface with the specified name and id
    /// </summary>
    [AttributeUsage(AttributeTargets.Assembly, AllowMultiple = true)]
    class ProtocolInterfaceAttribute : Attribute
    {
        int m_Id;
        string m_Name;

        /// <summary>
        /// The setters are protected, so Id and Name are fixed by the constructor unless a subclass
        /// changes them.
        /// </summary>
        public int Id { get { return m_Id; } protected set { m_Id = value; } }
        public string Name { get { return m_Name; } protected set { m_Name = value; } }

        public ProtocolInterfaceAttribute(string name, int id)
        {
            Name = name;
            Id = id;
        }
    }

    /// <summary>
    /// This attribute defines a version tag string containing the revision number for the given source file
    /// When a version tag is applied to an entire file, it can be referenced in other source files using 
    /// a ReferenceVersionTagAttribute,
    /// allowing the same revision to match between devices and clients.
    /// </summary>
    [AttributeUsage(AttributeTargets.Assembly, AllowMultiple = false)]
    class VersionTagAttribute : Attribute
    {
        /// <summary>
        /// Tag and Number are only assigned by the constructor or a subclass. A null tag passed in
        /// replaces the empty-string default.
        /// </summary>
        string m_Tag = "";
        int m_Number = 0;

        public string Tag {
            get {return m_Tag;}
            protected set {m_Tag = value;}
        }

        public int Number {
            get {return m_Number;}
            protected set {m_Number = value;}
        }

        public VersionTagAttribute(string tag, int number) {
            Tag = tag;
            Number = number;
        }
    }

    /// <summary>
    /// This attribute will tie the given assembly to a specific VersionTag
    /// The VersionTag referenced can be on either the Device or the Client side.
    /// </summary>
    [AttributeUsage(AttributeTargets.Assembly, AllowMultiple = true)]
    class ReferenceVersionTagAttribute : Attribute
    {
        string m_Tag = "";
        int m_Number = 0;

        /// <summary>
        /// Each read builds a new VersionTagAttribute, so two reads are never the same object.
        /// Compare Tag and Number rather than references.
        /// </summary>
        public VersionTagAttribute VersionTag {
            get {
                return new VersionTagAttribute(Tag, Number);
            }
        }

        public string Tag {
            get {return m_Tag;}
            protected set {m_Tag = value;}
        }

        public int Number {
            get {return m_Number;}
            protected set {m_Number = value;}
        }

        public ReferenceVersionTagAttribute(string tag, int number)
        {
            Tag = tag;
            Number = number;
        }

        /// <summary>
        /// Copies only the tag and number. A null versionTag throws NullReferenceException.
        /// </summary>
        public ReferenceVersionTagAttribute(VersionTagAttribute versionTag)
        {
            Tag = versionTag.Tag;
            Number = versionTag.Number;
        }
    }

    /// <summary>
    /// This attribute defines a protocol and the entities that it defines
    /// The class must more or less follow the convention of defining Request, Response, ClientEvent, and DeviceEvent classes
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    class ProtocolDefinitionAttribute : Attribute
    {
        /// <summary>
        /// This is a public field, not a property, and it can still be set as a named argument in
        /// the attribute usage.
        /// </summary>
        public string Name = "";

        public ProtocolDefinitionAttribute() { }
        public ProtocolDefinitionAttribute(string name)
        {
            Name = name;
        }
    }

    /// <summary>
    /// This attribute defines a complex device value type used as a Request, Response, or Event ClientData structure
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    class DeviceAttribute : Attribute { }

    /// <summary>
    /// This attribute defines a complex device value type that is a Request structure ClientData
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    class RequestAttribute : Attribute { }

    /// <summary>
    /// This attribute defines a complex device value type that is a Response structure ClientData
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    class ResponseAttribute : Attribute { }

    /// <summary>
    /// This attribute defines a complex device value type that is used as a ClientData field in a ClientEvent
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    class ClientEventAttribute : Attribute { }

    /// <summary>
    /// This attribute defines a complex device value type that is used as a ClientData field in a DeviceEvent
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    partial class DeviceEventAttribute : Attribute { }

    /// <summary>
    /// This attribute defines a sub-component of a structure that will be recognized and serialized
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public partial class DataAttribute : Attribute { }

    /// <summary>
    /// This attribute defines a device variable to be exposed in a structure automatically by name
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    class VariableAttribute : Attribute { }

    /// <summary>
    /// This attribute defines a complex device value type will use the mapping complex type to control the final mapped value.
    /// This attribute is used on the complex device value types that will contain another device value type (like a jump, or 
    /// a method call).
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public class UsesMappingAttribute : Attribute { }

    /// <summary>
    /// This attribute defines a mapping class that stores the mapping file "name" of the device value type.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    class MappingAttribute : Attribute
    {
        /// <summary>
        /// Symbol has no setter. The parameterless constructor leaves it as the empty string.
        /// </summary>
        string m_Symbol = "";
        public MappingAttribute() { }
        public MappingAttribute(string symbol)
        {
            m_Symbol = symbol;
        }

        public string Symbol
        {
            get { return m_Symbol; }
        }
    }

    /// <summary>
    /// This attribute defines a property as a data link for an external device.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    class DataLinkAttribute : Attribute
    {
        /// <summary>
        /// PropertyName stays null when the parameterless constructor is used.
        /// </summary>
        string m_PropertyName;
        public string PropertyName
        {
            get { return m_PropertyName; }
            set { m_PropertyName = value; }
        }

        public DataLinkAttribute() { }
        public DataLinkAttribute(string propertyName)
        {
            PropertyName = propertyName;
        }
    }
    /// <summary>
    /// This attribute defines a property as a checksum calculation for a network frame.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    class ChecksumDataLinkAttribute : DataLinkAttribute
    {
        /// <summary>
        /// This derives from DataLinkAttribute, so a lookup for DataLinkAttribute also finds
        /// checksum links unless it checks the exact type.
        /// </summary>
        public ChecksumDataLinkAttribute() { }
        public ChecksumDataLinkAttribute(string propertyName) : base(propertyName) { }
    }
}
