using System;
using System.Collections.Generic;
using System.Linq;

namespace Melrotia.Localization
{
	/// <summary>
	/// Base class for a set of parameters.
	/// </summary>
	public abstract class ParameterSet
	{
		/// <summary>
		/// Gets the keys of the parameter set.
		/// </summary>
		public abstract IEnumerable<string> Keys { get; }

		/// <summary>
		/// Checks if the parameter set contains a key
		/// </summary>
		/// <param name="key">The key.</param>
		/// <returns><c>true</c> if <see cref="ParameterValue"/> for the key exists; otherwise <c>false</c></returns>
		public abstract bool Contains(string key);

		/// <summary>
		/// Gets the <see cref="ParameterValue"/> of the parameter set. 
		/// </summary>
		/// <param name="key">The key of the parameter to read.</param>
		/// <returns>The value of the parameter.</returns>
		protected abstract ParameterValue GetInternal(string key);

		/// <summary>
		/// Sets the <see cref="ParameterValue"/> of the parameter set.
		/// </summary>
		/// <param name="key">The key of the parameter to write.</param>
		/// <param name="value">The value to set.</param>
		protected abstract void SetInternal(string key, ParameterValue value);

		/// <summary>
		/// Gets a <see cref="ParameterValue"/> from the <see cref="ParameterSet"/>.
		/// </summary>
		/// <param name="key">The key of the parameter to read.</param>
		/// <returns>The <see cref="ParameterValue"/> of the parameter.</returns>
		/// <remarks>
		/// Use this method to read the underlying <see cref="ParameterValue"/> of an parameter.
		/// </remarks>
		public ParameterValue this[string key]
		{
			// Keys are lower-cased on both read and write, so "Count" and "count" are the same
			// entry.
			get
			{
				key = key.ToLowerInvariant();

				ParameterValue result = GetInternal(key);
				// A missing key gives a ParameterValue wrapping null, never null itself, so
				// GetObject returns null for it.
				return result ?? new ParameterValue(null);
			}
			set
			{
				key = key.ToLowerInvariant();
				SetInternal(key, value);
			}
		}

		/// <summary>
		/// Gets the value of the parameter.
		/// </summary>
		/// <param name="key">The key of the parameter to read.</param>
		/// <returns>The value of the parameter.</returns>
		public object GetObject(string key)
		{
			ParameterValue result = this[key];
			if (result == null)
				return null;
			return result.Value;
		}

		/// <summary>
		/// Sets the value of the parameter.
		/// </summary>
		/// <param name="key">The key of the parameter to set.</param>
		/// <param name="value">The value of the parameter to set.</param>
		public void SetObject(string key, object value)
		{
			// Wrap stores an existing ParameterValue instance as is, so the caller and the set
			// share it.
			this[key] = ParameterValue.Wrap(value);
		}
	}

	/// <summary>
	/// Parameter set that contains paramters within a dictionary
	/// </summary>
	public class DicitionaryParameterSet : ParameterSet
	{

		private IDictionary<string, ParameterValue> _values;

		/// <summary>
		/// Initializes a new instance of the <see cref="DicitionaryParameterSet"/> class.	
		/// </summary>
		public DicitionaryParameterSet()
		{
			this._values = new Dictionary<string, ParameterValue>();
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="DicitionaryParameterSet"/> class.	
		/// </summary>
		/// <param name="values">Initial values of the parameter set</param>
		public DicitionaryParameterSet(IDictionary<string, object> values)
			: this()
		{
			// Keys that differ only in case collapse into one entry, and the last one enumerated
			// wins.
			foreach (var value in values)
			{
				this.SetObject(value.Key, value.Value);
			}
		}

		/// <summary>
		/// Gets the keys of the parameter set.
		/// </summary>
		public override IEnumerable<string> Keys
		{
			get { return _values.Keys; }
		}

		/// <summary>
		/// Checks if the parameter set contains a key
		/// </summary>
		/// <param name="key">The key.</param>
		/// <returns>
		/// <c>true</c> if <see cref="ParameterValue" /> for the key exists; otherwise <c>false</c>
		/// </returns>
		public override bool Contains(string key)
		{
			// Stored keys are lower-cased, so the argument is lower-cased too, as in the indexer.
			return _values.ContainsKey(key.ToLowerInvariant());
		}

		/// <summary>
		/// Gets the <see cref="ParameterValue" /> of the parameter set. 
		/// </summary>
		/// <param name="key">The key of the parameter to read.</param>
		/// <returns>
		/// The value of the parameter.
		/// </returns>
		protected override ParameterValue GetInternal(string key)
		{
			ParameterValue result;
			if (!_values.TryGetValue(key, out result))
				return null;
			return result;
		}

		/// <summary>
		/// Sets the <see cref="ParameterValue" /> of the parameter set.
		/// </summary>
		/// <param name="key">The key of the parameter to write.</param>
		/// <param name="value">The value to set.</param>
		protected override void SetInternal(string key, ParameterValue value)
		{
			// Overwrites any existing value for the key.
			_values[key] = value;
		}

		/// <summary>
		/// Performs an implicit conversion from <see cref="Dictionary{String, Object}" /> to <see cref="DicitionaryParameterSet" />.
		/// </summary>
		/// <param name="dict">The dictionary of parameters.</param>
		/// <returns>
		/// The resulting <see cref="DicitionaryParameterSet" />.
		/// </returns>
		public static implicit operator DicitionaryParameterSet(Dictionary<string, object> dict)
		{
			return new DicitionaryParameterSet(dict);
		}
	}


	/// <summary>
	/// Class that contains a value for a parameter.
	/// A value has certain format capabilities
	/// </summary>
	public class ParameterValue
	{
		/// <summary>
		/// Gets or sets the value of the parameter.
		/// </summary>
		/// <value>
		/// The value.
		/// </value>
		public object Value { get; set; }

		/// <summary>
		/// Initializes a new instance of the <see cref="ParameterValue"/> class.
		/// </summary>
		/// <param name="value">The value.</param>
		public ParameterValue(object value)
		{
			// Unwraps a ParameterValue passed in, so values never nest. Only Value is copied, not
			// the subclass type.
			var other = value as ParameterValue;
			if(other != null)
			{
				Value = other.Value;
			}
			else
			{
				this.Value = value;
			}
		}

		/// <summary>
		/// Formats the specified string encoder (to encode e.g. JavaScript strings, etc.).
		/// </summary>
		/// <param name="stringEncoder">The string encoder.</param>
		/// <param name="formattedValue">The value that already is formatted, should be encoded as well.</param>
		/// <returns></returns>
		public virtual string Format(Func<string, string> stringEncoder, string formattedValue)
		{
			return stringEncoder(formattedValue);
		}

		/// <summary>
		/// Creates a shallow copy of this <see cref="ParameterValue"/> instance.
		/// </summary>
		/// <returns>A shallow copy of the <see cref="ParameterValue"/> instance.</returns>
		public virtual ParameterValue Clone()
		{
			// Value is shared with the copy, not duplicated.
			return (ParameterValue)this.MemberwiseClone();
		}

		/// <summary>
		/// Returns a <see cref="System.String"/> that represents this instance.
		/// </summary>
		/// <returns>
		/// A <see cref="System.String"/> that represents this instance.
		/// </returns>
		public override string ToString()
		{
			// Concatenating with "" turns a null Value into the empty string.
			return Format(x => x, "" + Value);
		}

		/// <summary>
		/// Wraps the given value as a parameter value, unless it is already one.
		/// </summary>
		/// <param name="value">The value to wrap.</param>
		/// <returns>Returns the given <see cref="ParameterValue"/> or a new <see cref="ParameterValue"/> that wraps the given value.</returns>
		public static ParameterValue Wrap(object value)
		{
			return (value as ParameterValue) ?? new ParameterValue(value);
		}
	}

	/// <summary>
	/// Generic implementation of <see cref="ParameterValue"/> providing access
	/// to the typed value.
	/// </summary>
	/// <typeparam name="TValue">The type of the value.</typeparam>
	public class ParameterValue<TValue> : ParameterValue
	{
		/// <summary>
		/// Gets or sets the typed value.
		/// </summary>
		/// <value>The value.</value>
		public TValue TypedValue
		{
			get
			{
				// Throws if Value was set to another type through the base property, or holds null
				// when TValue is a value type.
				return (TValue)Value;
			}
			set
			{
				Value = value;
			}
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="ParameterValue&lt;TValue&gt;"/> class.
		/// </summary>
		/// <param name="value">The value.</param>
		public ParameterValue(TValue value) : base(value) { }

		/// <summary>
		/// Performs an implicit conversion from <see cref="ParameterValue&lt;TValue&gt;"/> to <see cref="TValue"/>.
		/// </summary>
		/// <param name="pv">The <see cref="ParameterValue&lt;TValue&gt;"/> object to convert.</param>
		/// <returns>The resulting <see cref="TValue"/>.</returns>
		public static implicit operator TValue(ParameterValue<TValue> pv)
		{
			return pv.TypedValue;
		}
	}
}
