/*
 * Defines a class-level attribute that stores a resource type string given at construction and
 * exposes it both as is and as a URN prefix produced by Oid.GetGlobalResourceType.
 */
using System;

namespace Brimeto.Ems.Cross.Attributes
{
    /// <summary>
    /// 描述实体对象的名字空间
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false, Inherited = false)]
    public class ObjectPrefixNameAttribute : Attribute
    {
        private readonly string _resourceType;

        public ObjectPrefixNameAttribute(string resourceType)
        {
            this._resourceType = resourceType;
        }

        public string ResourceType
        {
            get
            {
                return this._resourceType;
            }
        }

        /// <summary>
        /// 对象Urn前缀
        /// </summary>
        public string UrnPrefix
        {
            get
            {
                // Computed on every read rather than stored, so the mapping is applied afresh each
                // time.
                return Oid.GetGlobalResourceType(this._resourceType);
            }
        }
    }
}
