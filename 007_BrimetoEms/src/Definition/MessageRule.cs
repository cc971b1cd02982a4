using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Globalization;

namespace Brimeto.Ems.Definition
{
    [Cross.Code(Cross.Developers.Joshua)]
    public class ValidateRet
    {
        /// <summary>
        /// constructor with factory method for C++
        /// </summary>
        /// <returns></returns>
        public static ValidateRet Create(bool result, string reason = null)
        {
            return new ValidateRet(result, reason);
        }

        /// <summary>
        /// constructor
        /// </summary>
        public ValidateRet(bool result, string reason)
        {
            Result = result;
            Reason = reason;
        }

        /// <summary>
        /// validate success or not
        /// </summary>
        public bool Result { get; set; }

        /// <summary>
        /// fail reason
        /// </summary>
        public string Reason { get; set; }
    }

    /// <summary>
    /// An ordered list of parameter rules for one message type; order is insertion order and
    /// duplicate ids are not rejected.
    /// </summary>
    [Cross.Code(Cross.Developers.Joshua)]
    public class MessageRule : IEnumerable<ParameterRule>
    {
        /// <summary>
        /// Name of the Message Type
        /// </summary>
        public string Name { get; private set; }

        /// <summary>
        /// Message Type
        /// </summary>
        public int Id { get; private set; }

        /// <summary>
        /// parameter description list
        /// </summary>
        List<ParameterRule> _parameterList = new List<ParameterRule>();

        /// <summary>
        /// constructor
        /// </summary>
        public MessageRule(string name, int id)
        {
            Name = name;
            Id = id;
        }

        /// <summary>
        /// count of ParameterDescription in _list
        /// </summary>
        public int ParameterCount { get { return _parameterList.Count; } }

        /// <summary>
        /// get item
        /// </summary>
        public ParameterRule GetParameterRule(int index)
        {
            // An out-of-range index returns null instead of throwing, so callers must check the
            // result.
            if (index < 0 || index >= ParameterCount) return null;
            return _parameterList[index];
        }

        /// <summary>
        /// add a ParameterRule to MessageDescription
        /// </summary>
        public void AddParameterRule(ParameterRule prescription)
        {
            // Null rules are refused here so enumeration and ToString never meet a null entry.
            if (prescription == null) throw new ArgumentNullException();
            _parameterList.Add(prescription);
        }

        /// <summary>
        /// add ParameterDescription to MessageDescription
        /// </summary>
        public void AddParameter(string parameterName, int parameterId,
            ParameterValueType valueType, ParameterRequirement require = ParameterRequirement.M)
        {
            // The requirement defaults to M when the caller does not pass one.
            AddParameterRule(new ParameterRule(parameterName, parameterId, valueType, require));
        }

        /// <summary>
        /// get an enumerator
        /// </summary>
        public IEnumerator<ParameterRule> GetEnumerator()
        {
            return _parameterList.GetEnumerator();
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        /// <summary>
        /// Produces a header line, then one line per parameter, with no trailing newline after the
        /// last one.
        /// </summary>
        public override string ToString()
        {
            var builder = new StringBuilder(string.Format(CultureInfo.InvariantCulture, "Message:{0} Id:{1}\n", Name, Id));
            for (int i = 0; i < ParameterCount; i++)
            {
                if (i < ParameterCount - 1)
                    builder.Append(GetParameterRule(i).ToString() + "\n");
                else
                    builder.Append(GetParameterRule(i).ToString());
            }
            return builder.ToString();
        }
    }

    /// <summary>
    /// Describes one parameter: its id, value type and requirement, plus optional validators, one
    /// per value type.
    /// </summary>
    [Cross.Code(Cross.Developers.Joshua)]
    public class ParameterRule : IParameterRule
    {
        /// <summary>
        /// The name of the parameter
        /// </summary>
        public string Name { get; private set; }

        /// <summary>
        /// Parameter Id
        /// </summary>
        public int Id { get; private set; }

        /// <summary>
        /// Value Type
        /// </summary>
        public ParameterValueType ValueType { get; private set; }

        /// <summary>
        /// Is this parameter required or optional
        /// </summary>
        public ParameterRequirement Requirement { get; private set; }

        /// <summary>
        /// ParameterDescription Description
        /// </summary>
        public string Description { get; set; }

        /// <summary>
        /// ValidateFunction for string
        /// </summary>
        public Func<string, ValidateRet> ValidateFuncString { get; set; }

        /// <summary>
        /// ValidateFunction for integer
        /// </summary>
        public Func<int, ValidateRet> ValidateFuncInteger { get; set; }

        /// <summary>
        /// ValidateFunction for double
        /// </summary>
        public Func<double, ValidateRet> ValidateFuncDouble { get; set; }

        /// <summary>
        /// Description starts empty so ToString and display code never see null.
        /// </summary>
        public ParameterRule(string name, int id, ParameterValueType valueType, ParameterRequirement requirement = ParameterRequirement.M)
        {
            Name = name;
            Id = id;
            ValueType = valueType;
            Requirement = requirement;
            Description = "";
        }

        public override string ToString()
        {
            return string.Format(CultureInfo.InvariantCulture, "Parameter:{0} Id:{1} Require:{2} Type:{3}", Name, Id, Requirement, ValueType);
        }
    }

    [Cross.Code(Cross.Developers.Joshua)]
    public class ParameterValue
    {
        public ParameterValue(ParameterValueType type, object value)
        {
            Type = type;
            Value = value;
        }

        /// <summary>
        /// get or set the Type of the parameter
        /// </summary>
        public ParameterValueType Type { get; set; }

        /// <summary>
        /// get or set the Value of the parameter
        /// </summary>
        public object Value { get; set; }
    }

    /// <summary>
    /// variables can match with parameter descriptions and a message description
    /// </summary>
    [Cross.Code(Cross.Developers.Joshua)]
    public class MessageData:System.Collections.IEnumerable
    {
        /// <summary>
        /// save string value
        /// </summary>
        public ValidateRet SetValueString(ParameterRule pr, string value)
        {
            if (pr == null) throw new ArgumentNullException();
            // A type mismatch returns a failed result instead of throwing, and nothing is stored.
            if (pr.ValueType != ParameterValueType.String) return ValidateRet.Create(false, "ParameterDescription.ValueType is not string");
            // The validator runs before storing, so a rejected value leaves any earlier value for
            // this id untouched.
            if (pr.ValidateFuncString != null)
            {
                // A null string is passed straight to the validator; with no validator, null is
                // stored as a valid value.
                var ret = pr.ValidateFuncString(value);
                if (!ret.Result) return ret;
            }
            if (_dataDict.ContainsKey(pr.Id))
                _dataDict[pr.Id] = new ParameterValue(ParameterValueType.String, value);
            else
                _dataDict.Add(pr.Id, new ParameterValue(ParameterValueType.String, value));
            return ValidateRet.Create(true);
        }

        /// <summary>
        /// save integer value
        /// </summary>
        public ValidateRet SetValueInteger(ParameterRule pr, int value)
        {
            if (pr == null) throw new ArgumentNullException();
            if (pr.ValueType != ParameterValueType.Integer) return ValidateRet.Create(false, "ParameterDescription.ValueType is not integer");
            if (pr.ValidateFuncInteger != null)
            {
                var ret = pr.ValidateFuncInteger(value);
                if (!ret.Result) return ret;
            }
            if (_dataDict.ContainsKey(pr.Id))
                _dataDict[pr.Id] = new ParameterValue(ParameterValueType.Integer, value);
            else
                _dataDict.Add(pr.Id, new ParameterValue(ParameterValueType.Integer, value));
            return ValidateRet.Create(true);
        }

        /// <summary>
        /// save double value
        /// </summary>
        public ValidateRet SetValueDouble(ParameterRule pr, double value)
        {
            if (pr == null) throw new ArgumentNullException();
            if (pr.ValueType != ParameterValueType.Double) return ValidateRet.Create(false, "ParameterDescription.ValueType is not double");
            if (pr.ValidateFuncDouble != null)
            {
                var ret = pr.ValidateFuncDouble(value);
                if (!ret.Result) return ret;
            }
            if (_dataDict.ContainsKey(pr.Id))
                _dataDict[pr.Id] = new ParameterValue(ParameterValueType.Double, value);
            else
                _dataDict.Add(pr.Id, new ParameterValue(ParameterValueType.Double, value));
            return ValidateRet.Create(true);
        }

        /// <summary>
        /// save bool value
        /// </summary>
        public ValidateRet SetValueBool(ParameterRule pr, bool value)
        {
            // Bool values have no validator hook and are stored whenever the type matches.
            if (pr == null) throw new ArgumentNullException();
            if (pr.ValueType != ParameterValueType.Bool) return ValidateRet.Create(false, "ParameterDescription.ValueType is not bool");
            if (_dataDict.ContainsKey(pr.Id))
                _dataDict[pr.Id] = new ParameterValue(ParameterValueType.Bool, value);
            else
                _dataDict.Add(pr.Id, new ParameterValue(ParameterValueType.Bool, value));
            return ValidateRet.Create(true);
        }

        /// <summary>
        /// get specify value,default return null
        /// </summary>
        /// <param name="pr">parameter rule</param>
        /// <returns>object with key or null if value is not match</returns>
        public object Get(ParameterRule pr)
        {
            // This returns the ParameterValue wrapper, not the raw value; a null rule throws on
            // the Id access.
            if (_dataDict.ContainsKey(pr.Id) == false) return null;
            return _dataDict[pr.Id];
        }

        /// <summary>
        /// get specify value
        /// </summary>
        /// <typeparam name="T">a type</typeparam>
        /// <param name="key">key</param>
        /// <returns>a value which is specify by a key</returns>
        public T Get<T>(int key)
        {
            // A missing key throws KeyNotFoundException from the dictionary before the type check
            // runs.
            object ret = _dataDict[key];
            // The stored object is a ParameterValue, so T must be ParameterValue or a type it
            // derives from, or this throws.
            if (ret is T == false)
                throw new ArgumentException(string.Format(CultureInfo.InvariantCulture, "Get<{0}> failed: value is not this type", typeof(T).Name));
            return (T)ret;
        }

        /// <summary>
        /// GetEnumerable
        /// </summary>
        /// <returns></returns>
        public System.Collections.IEnumerator GetEnumerator()
        {
            // Enumerates KeyValuePair<int, ParameterValue> entries in dictionary order, not in the
            // order of the rules.
            return _dataDict.GetEnumerator();
        }

        /// <summary>
        /// parameter dict
        /// </summary>
        Dictionary<int, ParameterValue> _dataDict = new Dictionary<int, ParameterValue>();
    }
}
