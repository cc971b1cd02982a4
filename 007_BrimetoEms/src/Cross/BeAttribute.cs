namespace Brimeto.Ems.Cross
{
    using System;

    /// <summary>
    /// Marks a parameter that must be given (not null); it documents the contract only.
    /// </summary>
    [Code(Developers.Peter)]
    [AttributeUsage(AttributeTargets.Parameter | AttributeTargets.Property | AttributeTargets.Field, AllowMultiple = false)]
    public sealed class BeAttribute : Attribute
    {
    }
}
