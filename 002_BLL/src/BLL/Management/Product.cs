/*
 * Describes an installed product by kind and version, and holds the static table that maps product
 * ids from license keys to variants. The table is filled by the instance constructor, so
 * GetProductVariantDef returns Unknown until some Product has been created. GetProductDef then
 * maps every known variant to Gartarel.
 */
using System;
using System.Collections.Generic;
using BLL.Resources;

namespace BLL.Management
{
	public class Product
	{
		private static Dictionary<string, ProductVariantDefs> productIds = new Dictionary<string, ProductVariantDefs>();
		
		/// <summary>
		/// Clearing first lets each new instance refill the shared table without duplicate-key
		/// exceptions.
		/// </summary>
		public Product() 
		{
			productIds.Clear();
			productIds.Add("100000000", ProductVariantDefs.GartarelFree);
			productIds.Add("300120532", ProductVariantDefs.Standard);
			productIds.Add("300119932", ProductVariantDefs.Professional);
			productIds.Add("300120917", ProductVariantDefs.StandardUL);
			productIds.Add("300120915", ProductVariantDefs.ProfessionalUL);
		}

		private string productId;
		public string ProductId 
		{ 
			get { return productId; }
			set { productId = value; }
		}

		internal static ProductVariantDefs GetProductVariantDef(String productId) 
		{
			if(productIds.ContainsKey(productId)) 
			{
				return productIds[productId];
			}
			
			return ProductVariantDefs.Unknown;
		}

		private ProductDefs productDef;
		public ProductDefs ProductDef 
		{ 
			get { return productDef; }
			set { productDef = value; }
		}

		internal static ProductDefs GetProductDef(ProductVariantDefs variant) 
		{
			switch(variant) 
			{
				case ProductVariantDefs.GartarelFree:
				case ProductVariantDefs.Standard:
				case ProductVariantDefs.Professional:
				case ProductVariantDefs.StandardUL:
				case ProductVariantDefs.ProfessionalUL:
					return ProductDefs.Gartarel;
				default:
					return ProductDefs.Unknown;
			}
		}

		public string FullName 
		{
			get 
			{
				return GetFullName(ProductDef, false);
			}
		}

		internal static string GetFullName(ProductDefs productDef, bool isTrial) 
		{
			String full = productDef.ToString();
			if(isTrial) 
				full += " TRIAL / DEMO";
			return full;
		}

		public int TrialDays
		{
			get { return 30; }
		}

		private DateTime installationDate;
		public DateTime InstallationDate
		{ 
			get { return installationDate; }
			set { installationDate = value; }
		}

		private int versionMajor;
		public int VersionMajor 
		{ 
			get { return versionMajor; }
			set { versionMajor = value; }
		}

		private int versionMinor;
		public int VersionMinor 
		{ 
			get { return versionMinor; }
			set { versionMinor = value; }
		}


		/// <summary>
		/// Keeps only tenths. Setting 4.5 gives VersionMajor 4 and VersionMinor 5, and the getter
		/// returns 4 + 5/10 = 4.5; setting 4.56 truncates the minor to 5.
		/// </summary>
		public decimal Version
		{
			get
			{
				return (VersionMajor+VersionMinor/10.0m);
			}
			set
			{
				VersionMajor = (int)value;
				VersionMinor = (int)((value - (decimal)VersionMajor)*10);
			}
		}
		// GetVersionString(1) = 4.0
		// GetVersionString(2) = 4.0
		// GetVersionString(3) = 4.0
		public string GetVersionString(Int32 nachkommaStellen)
		{
			// 4.0
			string version = VersionMajor.ToString() + "."
				+ VersionMinor.ToString();

			// With zero or fewer places, only the first character of the string is returned.
			if(nachkommaStellen <= 0) return version.Substring(0,1);

			// The 2 covers the major digit and the dot; Math.Min keeps Substring in range, which
			// is why 2 and 3 places also give 4.0.
			int indexOfEndComma = Math.Min(2+nachkommaStellen,version.Length);

			return version.Substring(0,indexOfEndComma);
		}
		
		public override String ToString() 
		{
			// The displayed year is 2005 plus the major version, so major 4 and minor 0 show as
			// "Gartarel 2009.0".
			int showVersionMajor = 2005+VersionMajor;
			return FullName+" "+showVersionMajor+"."+VersionMinor;
		}
	}
}
