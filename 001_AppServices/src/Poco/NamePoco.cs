/*
 * Shared base for the service records. PocoBase gives each record an Id of 0, a Status of
 * ReturnCode.None and a validation error list that is created on first use. NamePoco adds a Name
 * that starts empty and must not be blank. Validate clears the list, then each override adds its
 * own errors after calling the base, so errors never pile up across runs.
 */
using System;
using System.Collections.Generic;
using Brimeto.Ems.Definition;

namespace App.Services.Poco
{
	public class ValidationError
	{
		private string msg;
		private string type;


		public ValidationError(string type, string msg)
		{
			this.type = type;
			this.msg = msg;
		}
	}


	public abstract class PocoBase
	{
		private List<ValidationError> validationErrors;


		public PocoBase()
		{
			Id = 0;
			Status = ReturnCode.None;
		}


		public ReturnCode Status { get; set; }


		public virtual int Id { get; set; }

		public virtual void Validate()
		{
			ValidationErrors.Clear();
		}

		public List<ValidationError> ValidationErrors
		{
			get
			{
				if (validationErrors == null)
				{
					validationErrors = new List<ValidationError>();
				}
				return validationErrors;
			}
		}

		public bool IsValid
		{
			get
			{
				// Validation runs here only while the list has not yet been created; after that,
				// IsValid reports the stored errors until Validate is called again.
				if (validationErrors == null)
				{
					Validate();
				}
				return validationErrors.Count == 0;
			}
		}
	}


	public class NamePoco : PocoBase
	{
		public NamePoco()
		{
			Name = string.Empty;
		}

		public NamePoco(ReturnCode status)
			: this()
		{
			Status = status;
		}

		/// <summary>
		///     Get or set the Name
		/// </summary>
		public string Name { get; set; }

		public override string ToString()
		{
			return Name;
		}

		public override void Validate()
		{
			// The base call comes first because it clears the list, so the name check starts
			// fresh.
			base.Validate();
			Val_Name();
		}

		public DateTime UpdateTime { get; set; }

		public void Val_Name()
		{
			if (string.IsNullOrWhiteSpace(Name))
			{
				ValidationErrors.Add(new ValidationError("NamePoco", "Field Name is required"));
			}
		}
	}
}
