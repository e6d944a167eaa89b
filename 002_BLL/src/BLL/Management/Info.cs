/*
 * Builds and caches, as a lazily created singleton, what the application knows about its installed
 * product and its license. Creating the instance first records the single installed product with
 * its version and a registry install date. It then reads one encrypted key from a file beside the
 * executable, the user registry or the machine registry, and decodes it into a License. Only
 * GartarelFree licenses are kept, as the Gartarel entry of AcumulatedLicenses. CanStart, IsTrial,
 * TrialDaysLeft and ProductVariant all read that entry, and InstallLicense writes a new key to the
 * registry and to a license folder.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using System.IO;
using BLL.LowLevelTools;
using BLL.Resources;
using Microsoft.Win32;


namespace BLL.Management
{
	public class Info
	{
		/// <summary>
		/// Set once per instance by GetInstalledProducts; the registry key lookups iterate it, so
		/// it must be filled before licenses are read.
		/// </summary>
		public List<Product> InstalledProducts;
		public List<License> InstalledLicenses;
		/// <summary>
		/// Only ProductDefs.Gartarel is ever added as a key, and a missing key is what the
		/// properties below treat as having no usable license.
		/// </summary>
		public Dictionary<ProductDefs, License> AcumulatedLicenses;

		private Info() 
		{
		}

		private static Info info = null;
		/// <summary>
		/// Products are set before ReloadLicenses because the registry lookups iterate
		/// InstalledProducts and License decoding needs the product-id table that Product's
		/// constructor fills.
		/// </summary>
		public static Info Instance
		{
			get
			{
				if(info == null)
				{
					info = new Info();
					info.InstalledProducts = info.GetInstalledProducts();
					info.ReloadLicenses();
				}

				return info;
			}
		}

		/// <summary>
		/// Replaces the static instance with a fresh one; the object this is called on, and any
		/// reference callers still hold, keep their old data, and only later Instance reads see the
		/// new state.
		/// </summary>
		public void reload_info()
		{
			info = null;
			info = new Info();
			info.InstalledProducts = info.GetInstalledProducts();
			info.ReloadLicenses();
		}
		
		/// <summary>
		/// AcumulateLicenses must run after InstalledLicenses is assigned, because it filters that
		/// list; both calls go through the static instance.
		/// </summary>
		public void ReloadLicenses() 
		{
			InstalledLicenses = info.ReadLicenses();
			AcumulatedLicenses = info.AcumulateLicenses();
		}

		/// <summary>
		/// Returns false when no Gartarel license was accumulated. Failures are traced with a dump of
		/// the accumulated licenses.
		/// </summary>
		public bool CanStart
		{
			get
			{
				// Has gartarel a valid license?
				if(!AcumulatedLicenses.ContainsKey(ProductDefs.Gartarel)) 
				{
					DumpLicensingInfo();
					return false;
				}
				License license = AcumulatedLicenses[ProductDefs.Gartarel];
				bool invalid;
				bool outdated;
				// Only GartarelFree licenses reach the dictionary, so a non-trial entry passes
				// here; the out flags are not used by this caller.
				bool valid = license.IsValidFor(GetProductByDef(ProductDefs.Gartarel),out invalid,out outdated);
				if(!valid)
				{
					DumpLicensingInfo();
				}
				return valid;

			}
		}

		/// <summary>
		/// Writes each accumulated entry through License.Dump to the tracer as warnings, and
		/// reports a null dictionary or null entry as an error instead of throwing.
		/// </summary>
		private void DumpLicensingInfo()
		{
			BLL.Trace.Tracer.Instance.WriteLine("DumpLicensingInfo()",BLL.Trace.Tracer.MessageTypes.Warning);
			BLL.Trace.Tracer.Instance.WriteLine("AcumulatedLicenses:",BLL.Trace.Tracer.MessageTypes.Warning);
			if(AcumulatedLicenses == null)
			{
				BLL.Trace.Tracer.Instance.WriteLine("AcumulatedLicenses == null!",BLL.Trace.Tracer.MessageTypes.Error);
			}
			else
			{
				foreach(KeyValuePair<ProductDefs,License> entry in AcumulatedLicenses)
				{
					if(entry.Value == null)
					{
						BLL.Trace.Tracer.Instance.WriteLine("AcumulatedLicenses contains null value!",BLL.Trace.Tracer.MessageTypes.Error);
					}
					else
					{
						BLL.Trace.Tracer.Instance.WriteLine("- "+entry.Key+": "+entry.Value.Dump(),BLL.Trace.Tracer.MessageTypes.Warning);
					}
				}
			}
			
		}

		public ProductVariantDefs ProductVariant
		{
			get
			{
				// Without a Gartarel entry this is Unknown; otherwise it is the variant decoded
				// from the key, which AcumulateLicenses limits to GartarelFree.
				if(!AcumulatedLicenses.ContainsKey(ProductDefs.Gartarel)) 
				{
					return ProductVariantDefs.Unknown;
				}
				License license = AcumulatedLicenses[ProductDefs.Gartarel];
				return license.ProductVariantDef;
			}
		}

		/// <summary>
		/// A missing Gartarel license is treated as a trial.
		/// </summary>
		public bool IsTrial
		{
			get
			{
				if(!AcumulatedLicenses.ContainsKey(ProductDefs.Gartarel)) 
				{
					return true;
				}
				License license = AcumulatedLicenses[ProductDefs.Gartarel];
				return license.IsTrial;
			}
		}

		/// <summary>
		/// Returns -1 when there is no Gartarel license.
		/// </summary>
		public int TrialDaysLeft
		{
			get
			{
				if(!AcumulatedLicenses.ContainsKey(ProductDefs.Gartarel)) 
				{
					return -1;
				}
				License license = AcumulatedLicenses[ProductDefs.Gartarel];
				// For a license built from a key this is 0, since the decoding constructor never
				// sets it.
				return license.TrialDaysLeft;
			}
		}

		/// <summary>
		/// Lists exactly one product, Gartarel at the short version from Constants; constructing it
		/// also refills Product's static id table that License decoding relies on.
		/// </summary>
		private List<Product> GetInstalledProducts()
		{
			var res = new List<Product>();
			var gartarel = new Product();
			gartarel.ProductDef = ProductDefs.Gartarel;
			gartarel.VersionMajor = Constants.ShortVersionMajor;
			gartarel.VersionMinor = Constants.ShortVersionMinor;
			gartarel.InstallationDate = this.GetInstallationDate(gartarel);
			res.Add(gartarel);
			return res;
		}

		/// <summary>
		/// Looks under SOFTWARE\Talbelio\Gartarel\&lt;version&gt;\Gartarel, trying the machine hive
		/// before the current-user hive. A missing value, an error or an unparseable date all give
		/// DateTime.MinValue.
		/// </summary>
		private DateTime GetInstallationDate( Product product )
		{
			RegistryKey rk = null;
			try
			{
				rk = Registry.LocalMachine.OpenSubKey("SOFTWARE\\Talbelio\\Gartarel\\"+product.GetVersionString(1)+"\\"+product.ProductDef.ToString());
				if(rk!=null && rk.GetValue("InstallationDate")!=null)
				{
					var date = ParseUSDate(rk.GetValue("InstallationDate").ToString());
					return date;
				}

				rk = Registry.CurrentUser.OpenSubKey("SOFTWARE\\Talbelio\\Gartarel\\"+product.GetVersionString(1)+"\\"+product.ProductDef.ToString());
				if(rk!=null && rk.GetValue("InstallationDate")!=null)
				{
					var date = ParseUSDate(rk.GetValue("InstallationDate").ToString());
					return date;
				}
			}
			catch(Exception ex)
			{
				Trace.Tracer.Instance.WriteLine(ex.ToString(),Trace.Tracer.MessageTypes.Error,"Can not find installation date.");
			}
			finally
			{
				if(rk != null) rk.Close();
			}
			return DateTime.MinValue;
		}
		
		/// <summary>
		/// Despite the name, this rearranges characters rather than parsing a written date. The
		/// month comes from characters 3 and 2, the day from 0 and 6, and the year from 1, 4, 7 and
		/// 5. Input shorter than eight characters, non-digits or an impossible date throw; the
		/// exception is traced and turned into DateTime.MinValue.
		/// </summary>
		public DateTime ParseUSDate(string dateStr)
		{
			try
			{
				string month = dateStr[3].ToString()+dateStr[2].ToString();
				string day = dateStr[0].ToString()+dateStr[6].ToString();
				string year = dateStr[1].ToString()+dateStr[4].ToString()+dateStr[7].ToString()+dateStr[5].ToString();
				string full = month+"/"+day+"/"+year;
				string[] fs = full.Split(new string[] {"/"},StringSplitOptions.RemoveEmptyEntries);
				int _mon = Convert.ToInt32(fs[0]);
				int _day = Convert.ToInt32(fs[1]);
				int _year = Convert.ToInt32(fs[2]);
				return new DateTime(_year,_mon,_day);
			}
			catch(Exception ex)
			{
				Trace.Tracer.Instance.WriteLine(ex.ToString(),Trace.Tracer.MessageTypes.Error);
				return DateTime.MinValue;
			}
		}

		/// <summary>
		/// Takes the first non-empty key from the startup-folder file, then the current-user
		/// registry, then the machine registry; once one source yields a key, the later sources are
		/// not read.
		/// </summary>
		private List<License> ReadLicenses() 
		{
			var licenses = new List<License>();
			try
			{
				
				string cryptedKey = GetCryptedKeyFromFile();
				if(String.IsNullOrEmpty(cryptedKey)) 
				{
					cryptedKey = GetCryptedKeyFromUserRegistry();
				}
				if(String.IsNullOrEmpty(cryptedKey)) 
				{
					cryptedKey = GetCryptedKeyFromMachineRegistry();
				}
				// This runs even when every source was empty. License's constructor catches its
				// own decoding errors, so a License with default fields can still be added;
				// AcumulateLicenses then filters by variant.
				FillLicenses(licenses, cryptedKey);

			}
			catch(Exception ex)
			{
				Trace.Tracer.Instance.WriteLine(ex.ToString(),Trace.Tracer.MessageTypes.Error,"Error while reading licenses.");
			}

			return licenses;
		}
		
		private void FillLicenses(List<License> licenses, string cryptedKey)
		{
			try
			{
				License license = new License(cryptedKey);
				licenses.Add(license);
			}
			catch(Exception ex)
			{
				Trace.Tracer.Instance.WriteLine(ex.ToString(),Trace.Tracer.MessageTypes.Error,"Error in Info::FillLicenses().");
			}
		}

		/// <summary>
		/// Checks the GartarelFree subkey under each installed product's version. When several have
		/// a Key value, the last one found wins; an empty string means none was found or reading
		/// failed.
		/// </summary>
		public string GetCryptedKeyFromMachineRegistry()
		{
			string cryptedKey="";
			try
			{
				RegistryKey regMachineLicences = Registry.LocalMachine;
				foreach(Product product in InstalledProducts)
				{
					RegistryKey licenceKey = regMachineLicences.OpenSubKey(@"SOFTWARE\Talbelio\Gartarel\"+product.GetVersionString(1)+@"\GartarelFree");
					if( licenceKey != null && licenceKey.GetValue("Key")!=null)
					{
						cryptedKey = licenceKey.GetValue("Key").ToString();
						BLL.Trace.Tracer.Instance.WriteLine("Key found in machine registry.",Trace.Tracer.MessageTypes.Information);
					}
					else
					{
						BLL.Trace.Tracer.Instance.WriteLine("NO Key found in machine registry.",Trace.Tracer.MessageTypes.Information);
					}
					if(licenceKey != null) licenceKey.Close();
				}
			}
			catch(Exception ex)
			{
				Trace.Tracer.Instance.WriteLine(ex.ToString(),Trace.Tracer.MessageTypes.Error,"Error while reading licenses from registry.");
			}
			return cryptedKey;
		}

		/// <summary>
		/// Same search as the machine variant but in HKEY_CURRENT_USER; ReadLicenses tries this
		/// hive before the machine hive.
		/// </summary>
		public string GetCryptedKeyFromUserRegistry()
		{
			string cryptedKey="";
			try
			{
				RegistryKey regCurrentUserLicences = Registry.CurrentUser;
				foreach(Product product in InstalledProducts)
				{
					RegistryKey licenceKey = regCurrentUserLicences.OpenSubKey(@"SOFTWARE\Talbelio\Gartarel\"+product.GetVersionString(1)+@"\GartarelFree");
					if( licenceKey != null && licenceKey.GetValue("Key")!=null)
					{
						cryptedKey = licenceKey.GetValue("Key").ToString();
						BLL.Trace.Tracer.Instance.WriteLine("Key found in user registry.",Trace.Tracer.MessageTypes.Information);
					}
					else
					{
						BLL.Trace.Tracer.Instance.WriteLine("NO Key found in user registry.",Trace.Tracer.MessageTypes.Information);
					}
					if(licenceKey != null) licenceKey.Close();
				}
			}
			catch(Exception ex)
			{
				Trace.Tracer.Instance.WriteLine(ex.ToString(),Trace.Tracer.MessageTypes.Error,"Error while reading licenses from registry.");
			}
			return cryptedKey;
		}

		/// <summary>
		/// Returns the whole file content unchanged, preferring key.txt over key in
		/// Application.StartupPath. A missing file or a read error gives an empty string, which
		/// sends ReadLicenses on to the registry.
		/// </summary>
		private string GetCryptedKeyFromFile()
		{
			try
			{
				BLL.Trace.Tracer.Instance.WriteLine("Searching key in "+Application.StartupPath,Trace.Tracer.MessageTypes.Information);
			}
			catch(Exception ex)
			{
				BLL.Trace.Tracer.Instance.WriteLine("Cant search key in: "+ex.Message,Trace.Tracer.MessageTypes.Error);
			}
			try 
			{
				
				if(File.Exists(Path.Combine(Application.StartupPath,"key.txt")))
				{
					BLL.Trace.Tracer.Instance.WriteLine("Key found in: "+Path.Combine(Application.StartupPath,"key.txt"),Trace.Tracer.MessageTypes.Information);
					return File.ReadAllText(Path.Combine(Application.StartupPath,"key.txt"));
				}
				else if(File.Exists(Path.Combine(Application.StartupPath,"key")))
				{
					BLL.Trace.Tracer.Instance.WriteLine("Key found in: "+Path.Combine(Application.StartupPath,"key"),Trace.Tracer.MessageTypes.Information);
					return File.ReadAllText(Path.Combine(Application.StartupPath,"key"));
				}
				else
				{
					return "";
				}

				
			} 
			catch(Exception ex)
			{
				BLL.Trace.Tracer.Instance.WriteLine(ex.ToString(),Trace.Tracer.MessageTypes.Error,"Error while reading licenses from file.");
				return "";
			}		
		}

		/// <summary>
		/// Only GartarelFree licenses count toward Gartarel. When several match, the first one read is
		/// kept.
		/// </summary>
		private Dictionary<ProductDefs, License> AcumulateLicenses()
		{
			var acumulatedLicenses = new Dictionary<ProductDefs, License>();
			try
			{
				// Without an installed Gartarel product the result stays empty, which CanStart,
				// IsTrial and the other properties treat as no license.
				Product product = this.GetProductByDef(ProductDefs.Gartarel);					
				if(product != null) 
				{
					List<License> licenses = GetLicensesByProductVariant(ProductVariantDefs.GartarelFree);
					foreach(License license in licenses)
					{
						if(!acumulatedLicenses.ContainsKey(ProductDefs.Gartarel)) 
						{
							acumulatedLicenses.Add(ProductDefs.Gartarel, license);
						}
					}
				}
			}
			catch(Exception ex)
			{
				Trace.Tracer.Instance.WriteLine(ex.ToString(),Trace.Tracer.MessageTypes.Error,"Error while acumulating licenses.");
			}
			return acumulatedLicenses;
			
		}

		private List<License> GetLicensesByProductVariant(ProductVariantDefs variant) 
		{
			var licenses = new List<License>();
			foreach(License license in this.InstalledLicenses) 
			{
				if(license.ProductVariantDef == variant) 
				{
					licenses.Add(license);
				}
			}
			return licenses;
		}
		
		/// <summary>
		/// Filters on the product instead of the variant, so it matches every variant that
		/// GetProductDef maps to that product.
		/// </summary>
		private List<License> GetLicensesByProduct(ProductDefs product)
		{
			var licenses = new List<License>();
			foreach(License license in this.InstalledLicenses) 
			{
				if(license.ProductDef == product) 
				{
					licenses.Add(license);
				}
			}
			return licenses;
		}

		/// <summary>
		/// Reads only the first installed license. An empty list, a trial license or a null list
		/// (whose exception is caught) all give null.
		/// </summary>
		public string GetRegistrantName()
		{
			try
			{
				if(InstalledLicenses.Count > 0 && !InstalledLicenses[0].IsTrial)
				{
					return InstalledLicenses[0].RegistrationName;
				}
				return null;
			}
			catch(Exception) 
			{
				return null;
			}
		}
		
		/// <summary>
		/// A trial, which includes having no Gartarel license at all, counts as unlimited and
		/// returns Int32.MaxValue. Otherwise the result is the accumulated UserCount, e.g. 10000
		/// for the UL variants. A product with no entry throws KeyNotFoundException, which is
		/// caught and reported as 0.
		/// </summary>
		public int GetEffectiveUserLicenses(ProductDefs product)
		{
			try
			{
				if(IsTrial) return Int32.MaxValue;
				return AcumulatedLicenses[product].UserCount;
			}
			catch(Exception) 
			{
				return 0;
			}
		}

		public Product GetProductByDef(ProductDefs def) 
		{
			foreach(Product p in this.InstalledProducts) 
			{
				if(p.ProductDef == def) 
				{
					return p;
				}
			}
			return null;
		}

		/// <summary>
		/// Tries three independent writes: machine registry, current-user registry and a file in
		/// App.LicenseDir. Each failure is traced and the next write is still attempted. Nothing
		/// here reloads the licenses, so ReloadLicenses or reload_info must run before the
		/// properties reflect the new key.
		/// </summary>
		public void InstallLicense(String code) 
		{

			bool canWriteMachineRegistry = false, canWriteUserRegistry = false, canWriteFile = false;

			// try to write license into machine registry
			try 
			{
				Product currentProduct = Info.Instance.GetProductByDef(ProductDefs.Gartarel);
				string keyName = @"SOFTWARE\Talbelio\Gartarel\"+currentProduct.GetVersionString(1)+@"\GartarelFree";
				RegistryKey regMachineLicences = Registry.LocalMachine;
				RegistryKey gartarelKey = regMachineLicences.OpenSubKey(keyName, true);
				if(gartarelKey == null)
				{
					// CreateSubKey creates any missing intermediate keys, and the key is reopened
					// writable so SetValue can store Key; writing to HKEY_LOCAL_MACHINE normally
					// needs elevated rights, and a denial lands in the catch.
					regMachineLicences.CreateSubKey(keyName);
					gartarelKey = regMachineLicences.OpenSubKey(keyName, true);
				}
				gartarelKey.SetValue("Key", code);
				canWriteMachineRegistry = true;
				
			} catch (Exception ex)
			{
				Trace.Tracer.Instance.WriteLine(ex.ToString(),Trace.Tracer.MessageTypes.Error,"Can not write license into machine registry.");
			}

			// try to write license into current user registry
			try 
			{
				Product currentProduct = Info.Instance.GetProductByDef(ProductDefs.Gartarel);
				String keyName = @"SOFTWARE\Talbelio\Gartarel\"+currentProduct.GetVersionString(1)+@"\GartarelFree";
				RegistryKey regUserLicences = Registry.CurrentUser;
				RegistryKey gartarelKey = regUserLicences.OpenSubKey(keyName, true);	
				if(gartarelKey == null)
				{
					regUserLicences.CreateSubKey(keyName);
					gartarelKey = regUserLicences.OpenSubKey(keyName, true);
				}
				gartarelKey.SetValue("Key", code);
				canWriteUserRegistry = true;
			}
			catch(Exception ex)
			{
				Trace.Tracer.Instance.WriteLine(ex.ToString(),Trace.Tracer.MessageTypes.Error,"Can not write license into user registry.");
			}

			// try to write license into program folder
			try 
			{
				// This is written under App.LicenseDir as "gartarel", which is not one of the file
				// names the reader looks for next to the executable.
				string licenceFile = App.LicenseDir+"\\gartarel";
				File.WriteAllText(licenceFile, code, System.Text.Encoding.UTF8);
				canWriteFile = true;
			}
			catch(Exception ex)
			{
				Trace.Tracer.Instance.WriteLine(ex.ToString(),Trace.Tracer.MessageTypes.FailureAudit,"Can not write license into program dir.");
			}

			// none of these succeeded:
			if(!canWriteMachineRegistry && !canWriteUserRegistry && !canWriteFile && !App.IsWindowsService)
			{
				XtraMessageBox.Show(Strings.ERROR_REGISTRY, "Gartarel", MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}
	}
}
