/*
 * Decodes an encrypted registration key into license fields and answers whether the license lets a
 * product run. The constructor splits the decoded text on "|°|" into six fields and maps the
 * product id through Product's static table to a variant and then a product. UserCount and
 * LicenseType both treat the StandardUL and ProfessionalUL variants as flat-rate. Info builds one
 * License from the key it reads and filters licenses by variant.
 */
using System;
using System.Globalization;
using BLL.LowLevelTools;
using BLL.Resources;

namespace BLL.Management
{
	public class License
	{
		public License() {}

		/// <summary>
		/// The split limit of 6 keeps any further separators inside the last field. Fields are 0
		/// purchase date, 1 product id, 2 purchase id, 3 registration name, 4 user count and 5
		/// updatable-until date, with dates read in German day.month.year form. With fewer than six
		/// fields every property keeps its default; an exception partway through leaves the earlier
		/// assignments in place.
		/// </summary>
		public License(String cryptedKey)
		{
			try
			{
				Trace.Tracer.Instance.WriteLine("License() - decoding key.", Trace.Tracer.MessageTypes.Information);

				var plainKey = EncryptionUtils.DecodeRegistrationKey(cryptedKey);

				Trace.Tracer.Instance.WriteLine("License() - key decoded.", Trace.Tracer.MessageTypes.Information);

				string[] items = plainKey.Split(new string[] {"|°|"}, 6, StringSplitOptions.None);

				if(items.Length != 6) return;

				UserCount = Int32.Parse(items[4]);
				ProductVariantDef = Product.GetProductVariantDef(items[1]);
				ProductDef = Product.GetProductDef(ProductVariantDef);
				if(ProductVariantDef == ProductVariantDefs.ProfessionalUL || ProductVariantDef == ProductVariantDefs.StandardUL)
					LicenseType = LicenseTypes.FlatRate;
				else
					LicenseType = LicenseTypes.UserLicense;
				PurchaseDate = DateTime.Parse(items[0], new CultureInfo("de-DE"));
				UpdateteableUntil = DateTime.Parse(items[5], new CultureInfo("de-DE"));
				RegistrationName = items[3];
				PurchaseId = items[2];
			} 
			catch(Exception ex)
			{
				Trace.Tracer.Instance.WriteLine(ex.ToString(),Trace.Tracer.MessageTypes.Error);
			}
 
		}

		public enum LicenseTypes { Unknown, UserLicense, FlatRate }

		private ProductDefs productDef;
		public ProductDefs ProductDef 
		{ 
			get { return productDef; }
			set { productDef = value; }
		}

		private ProductVariantDefs productVariantDef;
		public ProductVariantDefs ProductVariantDef
		{ 
			get { return productVariantDef; }
			set { productVariantDef = value; }
		}
		
		private LicenseTypes licenseType;
		public LicenseTypes LicenseType 
		{ 
			get { return licenseType; }
			set { licenseType = value; }
		}

		private string purchaseId;
		public string PurchaseId 
		{ 
			get { return purchaseId; }
			set { purchaseId = value; }
		}

		private DateTime purchaseDate;
		public DateTime PurchaseDate
		{ 
			get { return purchaseDate; }
			set { purchaseDate = value; }
		}

		private DateTime updateteableUntil;
		public DateTime UpdateteableUntil
		{ 
			get { return updateteableUntil; }
			set { updateteableUntil = value; }
		}

		private String registrationName;
		public String RegistrationName 
		{ 
			get { return registrationName; }
			set { registrationName = value; }
		}

		/// <summary>
		/// Flat-rate variants report 10000 whatever user count the key held.
		/// </summary>
		private int userCount;
		public int UserCount 
		{ 
			get 
			{
				if(ProductVariantDef == ProductVariantDefs.ProfessionalUL || ProductVariantDef == ProductVariantDefs.StandardUL)
					return 10000;
				else
					return userCount;
			}
			set { userCount = value; }
		}

		/// <summary>
		/// The key constructor never sets this or trialDaysLeft, so decoded licenses are non-trial
		/// with zero days left.
		/// </summary>
		private bool isTrial;
		public bool IsTrial
		{ 
			get { return isTrial; }
			set { isTrial = value; }
		}

		private int trialDaysLeft;
		public int TrialDaysLeft
		{
			get { return trialDaysLeft; }
			set { trialDaysLeft = value; }
		}

		/// <summary>
		/// A null product is invalid. A trial with days remaining returns true and sets both out
		/// flags; any other license is usable only when its variant is GartarelFree.
		/// </summary>
		public bool IsValidFor(Product product, out bool invalid, out bool outdated) 
		{
			invalid = false;
			outdated = false;
			if(product == null) 
			{
				invalid = true;
				return false;
			}
			
			if(IsTrial && TrialDaysLeft > 0)
			{
				invalid = true;
				outdated = true;
				return true;
			}

			// license is usable
			return (ProductVariantDef == ProductVariantDefs.GartarelFree);
		}

		/// <summary>
		/// For example, a non-trial Standard user license for 5 users gives "Gartarel Standard for
		/// 5 users"; the user count is appended only for non-trial user licenses.
		/// </summary>
		public override string ToString() 
		{
			string variant = Product.GetFullName(ProductDef,IsTrial)+" "+ProductVariantDef;

			if(LicenseType == LicenseTypes.UserLicense && !IsTrial)
				variant += " for " + UserCount + " users";

			return variant;
		}

		/// <summary>
		/// Warning: returns a dump of private members and is NOT filtered to be user-safe!
		/// </summary>
		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1065:DoNotRaiseExceptionsInUnexpectedLocations")]
		public string Dump() 
		{
			var res = String.Format("isTrial: {0}, licenseType: {1}, productDef: {2}, productVariantDef: {3}, purchaseDate: {4}, purchaseId: {5}, registrationName: {6}, trialDaysLeft: {7}, updateteableUntil: {8}, userCount: {9}",this.isTrial,this.licenseType,this.productDef,this.productVariantDef,this.purchaseDate,this.purchaseId,this.registrationName,this.trialDaysLeft,this.updateteableUntil,this.userCount);
			return res;
		}
	}
}
