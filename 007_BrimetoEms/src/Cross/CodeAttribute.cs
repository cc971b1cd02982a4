namespace Brimeto.Ems.Cross {
  using System;
  using System.Linq;

  using System.ComponentModel;
  using System.Globalization;

  [Code(Developers.Peter)]
  [AttributeUsage(AttributeTargets.Class | AttributeTargets.Enum | AttributeTargets.Interface | AttributeTargets.Struct | AttributeTargets.Assembly | AttributeTargets.Delegate, AllowMultiple = false, Inherited = false)]
  public class CodeAttribute : Attribute {
    public Developers Author {
      get;
      set;
    }

    public Copyrights Copyright {
      get;
      set;
    }

    public string[] Revisions {
      get;
      set;
    }

    public Licenses License {
      get;
      set;
    }

    // This is a positional attribute
    public CodeAttribute(Developers author, params string[] comments) {
      this.Author = author;
      this.Revisions = comments;
      this.Copyright = Copyrights.Brimeto;
      this.License = Licenses.TIPL;
    }

    public override string ToString() {
      // Each enum goes through GetDesc, so DescriptionAttribute text shows when present; revisions
      // ("a", "b") render as "a | b".
      return string.Format(CultureInfo.InvariantCulture, "Author: {0}\nCopyright: {1}\nLicense: {2}\nRevisions: {3}", Author.GetDesc(), Copyright.GetDesc(), License.GetDesc(), string.Join(" | ", Revisions));
    }

    public static CodeAttribute GetCodeAttributeOf(Type type) {
      // Returns null when the type has no CodeAttribute; inherit false together with Inherited =
      // false means a base class's attribute is not found.
      return type.GetCustomAttributes(typeof(CodeAttribute), false).SingleOrDefault(x => x is CodeAttribute) as CodeAttribute;
    }

  }
}
