namespace Brimeto.Ems.Cross
{
    using System;

    /// <summary>
    /// Marked [Flags], but member values are implicit and sequential starting at 0, not powers of
    /// two. TIPL is therefore 0, BSD is 1 and Apache is 2.
    /// </summary>
    [Code(Developers.Peter)]
    [Flags]
    public enum Licenses : byte
    {
        /// <summary>
        /// Brimeto Internal Public License, is a permissive license to restrict the code been used only within Brimeto teams.
        /// </summary>
        [Description("Brimeto Internal Public License, is a permissive license to restrict the code been used only within Brimeto teams.")]
        TIPL,

        /// <summary>
        /// Berkeley Software Distribution
        /// </summary>
        [Description("Berkeley Software Distribution")]
        BSD,

        /// <summary>
        /// Apache License 2.0, is a permissive license similar to the MIT License, but also provides an express grant of patent rights from contributors to users.
        /// </summary>
        [Description("Apache License 2.0, is a permissive license similar to the MIT License, but also provides an express grant of patent rights from contributors to users.")]
        Apache,

        /// <summary>
        /// GNU General Public License 2.0, is a copy left license that requires anyone who distributes your code or a derivative work to make the source available under the same terms. V3 is similar to V2, but further restricts use in hardware that forbids software alterations.
        /// </summary>
        [Description("GNU General Public License 2.0, is a copy left license that requires anyone who distributes your code or a derivative work to make the source available under the same terms. V3 is similar to V2, but further restricts use in hardware that forbids software alterations.")]
        GPLv2,

        /// <summary>
        /// GNU General Public License 3.0, is a copy left license that requires anyone who distributes your code or a derivative work to make the source available under the same terms. V3 is similar to V2, but further restricts use in hardware that forbids software alterations.
        /// </summary>
        [Description("GNU General Public License 3.0, is a copy left license that requires anyone who distributes your code or a derivative work to make the source available under the same terms. V3 is similar to V2, but further restricts use in hardware that forbids software alterations.")]
        GPLv3,

        /// <summary>
        /// GNU Lesser General Public License, version 3.0 (LGPL-3.0), http://opensource.org/licenses/LGPL-3.0
        /// </summary>
        [Description("GNU Lesser General Public License, version 3.0 (LGPL-3.0), http://opensource.org/licenses/LGPL-3.0")]
        LGPLv2,

        /// <summary>
        /// GNU Lesser General Public License, version 2.0 (LGPL-2.0)
        /// </summary>
        [Description("GNU Lesser General Public License, version 2.0 (LGPL-2.0)")]
        LGPLv3,

        /// <summary>
        /// MIT License, is a permissive license that is short and to the point. It lets people do anything they want with your code as long as they provide attribution back to you and don't hold you liable.
        /// </summary>
        [Description("MIT License, is a permissive license that is short and to the point. It lets people do anything they want with your code as long as they provide attribution back to you and don't hold you liable.")]
        MIT,

        /// <summary>
        /// Microsoft Public License
        /// </summary>
        [Description("Microsoft Public License")]
        Ms_PL
    }
}
