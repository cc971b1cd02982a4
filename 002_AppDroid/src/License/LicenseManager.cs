/*
 * Keeps the app's license and warranty records as JSON files under external storage, each signed
 * with an MD5 hash of its fields plus a mixing value, and serves them through a lazily created
 * singleton. Setup methods query the web service on a background task, match the returned serial
 * against the device's serials, build a LicenseInfo or WarrantyInfo, verify its signature and
 * write it to disk. Query properties load the file once into licInfo or warInfo and reuse that
 * cache until Clear or a later setup replaces it; on read or parse failure they log and return
 * fallback values. It also inspects the separate SDK license file owned by the licensing library.
 */
using System;
using System.Collections.Generic;
using App.Droid.Utils;
using App.Droid.Methods;
using System.IO;
using System.Globalization;
using System.Runtime.CompilerServices;
using Android.Content;
using Newtonsoft.Json;
using App.Services.Utils;
using static Brimeto.Ems.Cross.Log;
using System.Text;
using Brimeto.Licensing;
using Brimeto.Licensing.V1;

namespace App.Droid.License {

    public class LicenseManager {
        /// <summary>
        /// Record stored in license.json; Newtonsoft uses these public field names as JSON keys, so
        /// renaming a field changes the file format and breaks reading existing files.
        /// </summary>
        internal class LicenseInfo {
		public bool isTrial;
		public string popn;
		public string partNumber;
		public string hardwareSN;
		public string activation;
		public string expiration;
		public string signature;

		/// <summary>
		/// Needed by JsonConvert when deserializing the stored file.
		/// </summary>
		public LicenseInfo() {
		}

		/// <summary>
		/// Builds a trial record bound to the first serial, so trialSNs must not be empty or
		/// indexing throws. Dates are stored as "yyyy-MM-ddTHH:mm:ss" plus a literal "Z" in UTC.
		/// </summary>
		public LicenseInfo(List<string> trialSNs, string trialExpirationDate) {
                isTrial = true;
                popn = "000000-00000-00000-00000000";
				partNumber = LicenseConst.PartNumber;
                hardwareSN = trialSNs[0];
                var expiredTime = ValueParseMethods.DateTimeParse(trialExpirationDate);
                activation = DateTime.UtcNow.ToString("s", CultureInfo.InvariantCulture) + "Z";
                expiration = expiredTime.ToUniversalTime().ToString("s", CultureInfo.InvariantCulture) + "Z";
                // The signature is computed last because it covers every other field; setting it
                // earlier would sign incomplete values.
                signature = SignatureWithMixPWD(LicenseConst.MixPWD);
            }

		/// <summary>
		/// Builds a paid record from a service response: activation is the server's passcode
		/// generation time kept verbatim, and expiration is that time plus one year.
		/// </summary>
		public LicenseInfo(Pandora.WebServices.Response pi) {
			isTrial = false;
			popn = pi.popn;
			partNumber = pi.partNumber;
			hardwareSN = pi.hardwareSN;
			var activatedTime = ValueParseMethods.DateTimeParse(pi.passcodeGenerationUTC);
			activation = pi.passcodeGenerationUTC;
			expiration = activatedTime.AddYears(1).ToUniversalTime().ToString("s", CultureInfo.InvariantCulture) + "Z";
			signature = SignatureWithMixPWD(LicenseConst.MixPWD);
		}

		/// <summary>
		/// Fields are concatenated without separators in a fixed order, and isTrial contributes
		/// "True" or "False". Any change to the order, the formatting or a field value makes
		/// existing stored signatures fail the check.
		/// </summary>
		public string SignatureWithMixPWD(string mix_pwd) {
			return GetMD5HashString( popn + partNumber + hardwareSN + activation + expiration + isTrial.ToString() + mix_pwd);
			}
		}

		/// <summary>
		/// Record stored in warranty.json, signed the same way as LicenseInfo but without a part
		/// number.
		/// </summary>
		internal class WarrantyInfo {
			public string Popn;
			public string SerialNumber;
			public bool ValidWarranty;
			public string Activation;
			public string Expiration;
			public string Signature;

			public WarrantyInfo() {
			}

			/// <summary>
			/// As with LicenseInfo, activation is kept as the server sent it and expiration is one
			/// year later in UTC.
			/// </summary>
			public WarrantyInfo(Pandora.WebServices.PopnRegistration pi) {
				Popn = pi.Popn;
				SerialNumber = pi.SerialNumber;
				ValidWarranty = pi.ValidWarranty;
				
				var activatedTime = ValueParseMethods.DateTimeParse(pi.PasscodeGenerationUTC);
				Activation = pi.PasscodeGenerationUTC;
				Expiration = activatedTime.AddYears(1).ToUniversalTime().ToString("s", CultureInfo.InvariantCulture) + "Z";
				Signature = SignatureWithMixPWD(LicenseConst.MixPWD);
		}

			public string SignatureWithMixPWD(string mix_pwd) {
				// ValidWarranty is part of the signed text, so flipping it in the file makes
				// CheckWarrantyInfo fail.
				return GetMD5HashString( Popn + SerialNumber + ValidWarranty.ToString() + Activation + Expiration + mix_pwd);
			}
		}

		/// <summary>
		/// Set once from the external storage directory; when it is blank, every Has*File check
		/// reports false.
		/// </summary>
		private readonly string RootPath;
		/// <summary>
		/// The SDK license lives under the app's external files directory, not under RootPath like
		/// the JSON records.
		/// </summary>
		private readonly string TpsdkPath = "com.brimeto.geospatial.licensing";
		private readonly string LicenseDirectory = "Brimeto.Ems.License/" + LicenseConst.ProductName;
		private readonly string TpsdkLicenseFileName = "license.xml";
		private readonly string LicenseFileName = "license.json";
		private readonly string WarrantyFileName = "warranty.json";

		/// <summary>
		/// Caches of the parsed files; null means not yet loaded, and most getters load once and
		/// keep the cached copy afterwards.
		/// </summary>
		private LicenseInfo licInfo;
		private WarrantyInfo warInfo;

		private static LicenseManager ins;
		private LicenseManager() {
			RootPath = Android.OS.Environment.ExternalStorageDirectory.AbsolutePath;
		}

		/// <summary>
		/// Synchronized on a static method locks on the type, so concurrent first calls cannot
		/// create two instances.
		/// </summary>
		[MethodImplAttribute(MethodImplOptions.Synchronized)]
		public static LicenseManager Instance() {
			if (ins == null) {
				ins = new LicenseManager();
			}
			return ins;
		}

		/// <summary>
		/// Any license.json, trial or paid, hides the trial offer.
		/// </summary>
		public bool AllowedShowTrial {
			get {
				return !HasLicenseFile;
			}
		}

		public bool HasLicenseFile {
			get {
				if (string.IsNullOrWhiteSpace (RootPath)) {
					return false;
				}
				return File.Exists (Path.Combine (RootPath, LicenseDirectory, LicenseFileName));
			}
		}

		public bool HasWarrantyFile {
			get {
				if (string.IsNullOrWhiteSpace (RootPath)) {
					return false;
				}
				return File.Exists (Path.Combine (RootPath, LicenseDirectory, WarrantyFileName));
			}
		}

		/// <summary>
		/// Requires the SDK license file to exist and the library to report Available. For
		/// ExpiredMax, SerialDoesNotMatch and ExpiredStrict the file is deleted, so later calls
		/// stop at the existence check; other non-available states keep the file. The file text
		/// must then contain both the product name and the new sensor drivers marker.
		/// </summary>
		public bool HasTpSdkLicense(Context ctx) {
			var path = Path.Combine (ctx.GetExternalFilesDir(null).AbsolutePath, TpsdkPath, TpsdkLicenseFileName);
			if (string.IsNullOrWhiteSpace (RootPath) || !File.Exists (path)) {
				return false;
			}
			ILicensing licensing = LicensingFactory.CreateV1Licensing (ctx);
            if (licensing.DefaultLicense.Status != Status.Available) {
                if (licensing.DefaultLicense.Status == Status.ExpiredMax || licensing.DefaultLicense.Status == Status.SerialDoesNotMatch || licensing.DefaultLicense.Status == Status.ExpiredStrict)
					File.Delete(path);
				return false;
			}

			var lision = ReadFile( path );
			return lision.Contains (LicenseConst.TpsdkProductName) && lision.Contains (LicenseConst.TpsdkNewSensorDrivers);
		}

		/// <summary>
		/// A valid warranty wins over everything and means not trial. Otherwise the license's
		/// isTrial flag decides, except when its popn equals SuperKey. No files, or any read or
		/// parse error, gives false.
		/// </summary>
		public bool IsTrialMode {
			get {
				try {
					if (HasWarrantyFile) {
						if (null == warInfo) {
							warInfo = JsonConvert.DeserializeObject<WarrantyInfo> (ReadFile (Path.Combine (RootPath, LicenseDirectory, WarrantyFileName)));
						}
						if (warInfo.ValidWarranty) {
							return false;
						}
					}
					if (HasLicenseFile) {
						if (null == licInfo) {
							licInfo = JsonConvert.DeserializeObject<LicenseInfo> (ReadFile (Path.Combine (RootPath, LicenseDirectory, LicenseFileName)));
						}
						return licInfo.isTrial && licInfo.popn != LicenseConst.SuperKey;
					}
				} catch (Exception e ) {
					Logger<LicenseManager>(this).Error( e.ToString() );
				}
				return false;
			}
		}

		/// <summary>
		/// Only the license cache is dropped; warInfo stays cached, and the next license getter
		/// rereads license.json.
		/// </summary>
		public void Clear() {
			licInfo = null;
		}
		public DateTime ActivationDate {
			get {
				try {
					if (HasLicenseFile) {
						if (null == licInfo) {
                            licInfo = JsonConvert.DeserializeObject<LicenseInfo>(ReadFile(Path.Combine(RootPath, LicenseDirectory, LicenseFileName)));
						}
						return ValueParseMethods.DateTimeParse( licInfo.activation );
					} 
				} catch (Exception e ) {
					Logger<LicenseManager>(this).Error( e.ToString() );
				}
				// Sentinel returned when there is no file or it cannot be read; the other date
				// getters use the same value.
				return DateTime.MinValue.AddYears(1);
			}
		}

		public DateTime WarrantyActivationDate {
			get {
				try {
					if (HasWarrantyFile) {
						if (null == warInfo ) {
							warInfo = JsonConvert.DeserializeObject<WarrantyInfo> (ReadFile (Path.Combine (RootPath, LicenseDirectory, WarrantyFileName)));
						}
						return ValueParseMethods.DateTimeParse( warInfo.Activation );
					} 
				} catch (Exception e ) {
					Logger<LicenseManager>(this).Error( e.ToString() );
				}
				return DateTime.MinValue.AddYears(1);
			}
		}

		public DateTime ExpirationDate {
			get {
				try {
					if (HasLicenseFile) {
						if (null == licInfo) {
							licInfo = JsonConvert.DeserializeObject<LicenseInfo> (ReadFile (Path.Combine (RootPath, LicenseDirectory, LicenseFileName)));
						}
						return ValueParseMethods.DateTimeParse (licInfo.expiration);
					}
				} catch (Exception e) {
					Logger<LicenseManager> (this).Error (e.ToString ());
				}
				return DateTime.MinValue.AddYears (1);
			}
		}

		public DateTime WarrantyExpirationDate {
			get {
				try {
					if (HasWarrantyFile) {
						if (null == warInfo) {
							warInfo = JsonConvert.DeserializeObject<WarrantyInfo> (ReadFile (Path.Combine (RootPath, LicenseDirectory, WarrantyFileName)));
						}
						return ValueParseMethods.DateTimeParse (warInfo.Expiration);
					}
				} catch (Exception e) {
					Logger<LicenseManager> (this).Error (e.ToString ());
				}
				return DateTime.MinValue.AddYears (1);
			}
		}

		public string SN {
			get {
				try {
					if (HasLicenseFile) {
						if (null == licInfo) {
                            licInfo = JsonConvert.DeserializeObject<LicenseInfo>(ReadFile(Path.Combine(RootPath, LicenseDirectory, LicenseFileName)));
						}
						return licInfo.hardwareSN;
					} 
				} catch (Exception e ) {
					Logger<LicenseManager>(this).Error( e.ToString() );
				}
				return string.Empty;
			}
		}

		public string WarrantySN {
			get {
				try {
					if (HasWarrantyFile) {
						if (null == warInfo) {
							warInfo = JsonConvert.DeserializeObject<WarrantyInfo> (ReadFile (Path.Combine (RootPath, LicenseDirectory, WarrantyFileName)));
						}
						return warInfo.SerialNumber;
					}
				} catch (Exception e) {
					Logger<LicenseManager> (this).Error (e.ToString ());
				}
				return string.Empty;
			}
		}

		public string POPN{
			get {
				try {
					if (HasLicenseFile) {
						if (null == licInfo) {
                            licInfo = JsonConvert.DeserializeObject<LicenseInfo>(ReadFile(Path.Combine(RootPath, LicenseDirectory, LicenseFileName)));
						}
						return licInfo.popn;
					} 
				} catch (Exception e ) {
					Logger<LicenseManager>(this).Error( e.ToString() );
				}
				return string.Empty;
			}
		}

		public string WarrantyPOPN{
			get {
				try {
					if (HasWarrantyFile) {
						if (null == warInfo) {
							warInfo = JsonConvert.DeserializeObject<WarrantyInfo> (ReadFile (Path.Combine (RootPath, LicenseDirectory, WarrantyFileName)));
						}
						return warInfo.Popn;
					} 
				} catch (Exception e ) {
					Logger<LicenseManager>(this).Error( e.ToString() );
				}
				return string.Empty;
			}
		}

		/// <summary>
		/// Returns true (expired) when there is no license file or reading fails. Trial records
		/// never expire here. Otherwise the stored expiration is compared with current converted to
		/// UTC.
		/// </summary>
		public bool IsExpired(DateTime current) {
            try {
                if (HasLicenseFile) {
                    if (null == licInfo) {
                        licInfo = JsonConvert.DeserializeObject<LicenseInfo>(ReadFile(Path.Combine(RootPath, LicenseDirectory, LicenseFileName)));
                    }
                    // IsTrialMode also reads the warranty, so a valid warranty makes this false
                    // and the license expiration is then compared.
                    if (IsTrialMode) {
                        return false;
                    }
                    return ValueParseMethods.DateTimeParse(licInfo.expiration) < current.ToUniversalTime();
                }
            } catch (Exception e ) {
				Logger<LicenseManager>(this).Error( e.ToString() );
			}
			return true;
		}

		/// <summary>
		/// True unless a warranty file exists, parses, is flagged valid and its expiration is later
		/// than current in UTC.
		/// </summary>
		public bool WarrantyIsExpiredOrInvalid(DateTime current) {
			try {
				if (HasWarrantyFile) {
					if (null == warInfo) {
						warInfo = JsonConvert.DeserializeObject<WarrantyInfo> (ReadFile (Path.Combine (RootPath, LicenseDirectory, WarrantyFileName)));
					}
					if (!warInfo.ValidWarranty) {
						return true;
					}
					return ValueParseMethods.DateTimeParse( warInfo.Expiration ) < current.ToUniversalTime();
				}
			} catch (Exception e ) {
				Logger<LicenseManager>(this).Error( e.ToString() );
			}
			return true;
		}

		/// <summary>
		/// Runs the download on the thread pool; errors are logged inside the call and surface only
		/// as false.
		/// </summary>
		public System.Threading.Tasks.Task<bool> RequestDlAndSetupTpsdkLicense(Context ctx) {
			return System.Threading.Tasks.Task.Factory.StartNew<bool>(() => {
				return EmsServices.RequestDownloadTpsdkLicense(ctx);
			});
		}

		/// <summary>
		/// Result codes in order: malformed key gives Error_PopnInvaild, an unknown key
		/// Error_PopnNotFound, a key the service cannot bind Error_CheckLicFailed, and a key bound
		/// to another device Error_PopnAlreadyUsed. An empty combineSns makes the indexing throw,
		/// which ends as Error_UnknowError.
		/// </summary>
		public System.Threading.Tasks.Task<RetLicenseStatus> RequestSetupPOPNLicense(string popn, List<string> combineSns) {
			return System.Threading.Tasks.Task.Factory.StartNew<RetLicenseStatus> (() => {
                try {
					if (!AppMethods.IsValidPPPKey(popn)) {
						return RetLicenseStatus.Error_PopnInvaild;
					}

					var pi = Pandora.WebServices.GetDetails (popn);
                    if (pi == null) {
                        return RetLicenseStatus.Error_PopnNotFound;
                    }

                    // A key with no hardware serial is not bound yet, so a passcode is requested
                    // for the first device serial.
                    if (string.IsNullOrWhiteSpace(pi.hardwareSN)) {
                        pi = Pandora.WebServices.GetPasscode(popn, combineSns[0]);
                    }

                    // When the passcode request returns nothing, details are fetched again and the
                    // key is accepted only if it now shows a bound serial.
                    if(pi == null) {
						pi = Pandora.WebServices.GetDetails (popn);
                        if (pi == null) {
                            return RetLicenseStatus.Error_PopnNotFound;
                        }
                        if (string.IsNullOrWhiteSpace(pi.hardwareSN)) {
                            return RetLicenseStatus.Error_CheckLicFailed;
                        }
                    }

                    bool isValid = false;
                    // Serials are compared by the id ParseIdFromSN extracts, so different serial
                    // strings carrying the same id match.
                    var parsedSN = AtomLicenseMethod.ParseIdFromSN(pi.hardwareSN);
                    foreach(var sn in combineSns) {
                        if (parsedSN == AtomLicenseMethod.ParseIdFromSN(sn)) {
                            isValid = true;
                            break;
                        }
                    }

                    if (!isValid) {
                        return RetLicenseStatus.Error_PopnAlreadyUsed;
                    }

                    licInfo = new LicenseInfo(pi);
                    // CheckLicenseInfo compares against already parsed ids, so the device serials
                    // are converted first.
                    if (!CheckLicenseInfo( combineSns.ConvertAll<string>(x => AtomLicenseMethod.ParseIdFromSN(x)), licInfo)) {
                        return RetLicenseStatus.Error_CheckLicFailed;
                    }

					// Only a record that passed the check is written; WriteFile replaces any
					// existing license.json.
					if (!WriteFile( Path.Combine (RootPath, LicenseDirectory, LicenseFileName), JsonConvert.SerializeObject(licInfo))) {
                        return RetLicenseStatus.Error_SaveLicenseFailed;
                    }

					return RetLicenseStatus.Ok;
				}
				catch (Exception e ) {
					Logger<LicenseManager>(this).Error( e.ToString() );
				}
				return RetLicenseStatus.Error_UnknowError;
			});
		}

		public System.Threading.Tasks.Task<RetLicenseStatus> RequestSetupPOPNWarranty(string popn, List<string> combineSns) {
			return System.Threading.Tasks.Task.Factory.StartNew<RetLicenseStatus> (() => {
				try {
					if (!AppMethods.IsValidPPPKey(popn)) {
						return RetLicenseStatus.Error_PopnInvaild;
					}

					// Verifies first and registers only when verification returns nothing, both
					// using the first device serial.
					var pi = Pandora.WebServices.RequestWarranty( Pandora.WebServices.requestType.verify, popn, combineSns[0], AtomConst.VersionName );
					if (pi == null) {
						pi = Pandora.WebServices.RequestWarranty( Pandora.WebServices.requestType.register, popn, combineSns[0], AtomConst.VersionName );
					}
					if (pi == null) {
						return RetLicenseStatus.Error_PopnNotFound;
					}

                    warInfo = new WarrantyInfo(pi);
                    // Warranty serials are compared as full strings, ignoring case, not as parsed
                    // ids.
                    if (!CheckWarrantyInfo( combineSns, warInfo)) {
                        return RetLicenseStatus.Error_CheckLicFailed;
					}

					if(!WriteFile( Path.Combine (RootPath, LicenseDirectory, WarrantyFileName), JsonConvert.SerializeObject(warInfo))) {
                        return RetLicenseStatus.Error_SaveLicenseFailed;
                    }

					return RetLicenseStatus.Ok;
				}
				catch (Exception e ) {
					Logger<LicenseManager>(this).Error( e.ToString() );
				}
				return RetLicenseStatus.Error_UnknowError;
			});
		}

		/// <summary>
		/// Returns -1 for a malformed key, no serials, an unknown key or a key not yet bound; 1
		/// when the key is bound to a different device; 0 when it matches one of these serials. It
		/// only queries the service and never writes.
		/// </summary>
		public int CheckPopnLicense(string popn, List<string> combineSns) {
			if (!AppMethods.IsValidPPPKey (popn)) {
				return -1;
			}

			if (null == combineSns || combineSns.Count == 0) {
				return -1;
			}

			var pi = Pandora.WebServices.GetDetails (popn);
			if (pi == null) {
				return -1;
			}

			if (string.IsNullOrWhiteSpace (pi.hardwareSN)) {
				return -1;
			}

			bool isValid = false;
			var parsedSN = AtomLicenseMethod.ParseIdFromSN(pi.hardwareSN);
			foreach(var sn in combineSns) {
				if (parsedSN == AtomLicenseMethod.ParseIdFromSN(sn)) {
					isValid = true;
					break;
				}
			}

			if (!isValid) {
				return  1;
			}
			return 0;
		}

		/// <summary>
		/// False for a malformed key, no serials, no verification result or a result without a
		/// serial.
		/// </summary>
		public bool CheckPopnWarranty(string popn, List<string> combineSns) {
			if (!AppMethods.IsValidPPPKey (popn)) {
				return false;
			}

			if (null == combineSns || combineSns.Count == 0) {
				return false;
			}

			var pi = Pandora.WebServices.RequestWarranty( Pandora.WebServices.requestType.verify, popn, combineSns[0], AtomConst.VersionName );
			if (pi == null) {
				return false;
			}

			if (string.IsNullOrWhiteSpace (pi.SerialNumber)) {
				return false;
			}

			warInfo = new WarrantyInfo(pi);
            if (!CheckWarrantyInfo(combineSns, warInfo)) {
				WriteFile( Path.Combine (RootPath, LicenseDirectory, WarrantyFileName), JsonConvert.SerializeObject(warInfo));
                return false;
			}
			return true;
		}

		/// <summary>
		/// Always rereads license.json and replaces the cache before checking. ids must already be
		/// parsed ids, as CheckLicenseInfo compares them directly.
		/// </summary>
		public bool VerifyLicenseWithIds(List<string> ids) {
			try {
				if (HasLicenseFile) {
					licInfo = JsonConvert.DeserializeObject<LicenseInfo>(ReadFile (Path.Combine (RootPath, LicenseDirectory, LicenseFileName)));
					return CheckLicenseInfo( ids, licInfo );
				}
			} catch (Exception e ) {
				Logger<LicenseManager>(this).Error( e.ToString() );
			}
			return false;

		}

		/// <summary>
		/// The trial end comes from GetLicenseTrialDuration, is formatted to a string and parsed
		/// back in the LicenseInfo constructor. An empty combineSns throws there.
		/// </summary>
		public bool CreateDevicesTrialedLicense(List<string> combineSns) {
			licInfo = new LicenseInfo(combineSns, (AppMethods.GetLicenseTrialDuration().ToString("s", CultureInfo.InvariantCulture) + 'Z'));
            if(!CheckLicenseInfo( combineSns.ConvertAll<string>(x => AtomLicenseMethod.ParseIdFromSN(x)), licInfo)) {
				return false;
			}

			if(!WriteFile( Path.Combine (RootPath, LicenseDirectory, LicenseFileName), JsonConvert.SerializeObject(licInfo))) {
                return false;
            }
			return true;
		}

		/// <summary>
		/// Loads the stored license or creates a trial one, then replaces popn. The signature must
		/// be recomputed because popn is part of the signed text; with SuperKey as popn,
		/// IsTrialMode then reports false.
		/// </summary>
		public void CreateDevicesSuperLicense(string popn, List<string> sns) {
			try {
				if (HasLicenseFile) {
					if (null == licInfo) {
                        licInfo = JsonConvert.DeserializeObject<LicenseInfo>(ReadFile(Path.Combine(RootPath, LicenseDirectory, LicenseFileName)));
					}
				}
                else {
					CreateDevicesTrialedLicense (sns);
				}

				licInfo.popn = popn;
                licInfo.signature = licInfo.SignatureWithMixPWD(LicenseConst.MixPWD);
                WriteFile( Path.Combine (RootPath, LicenseDirectory, LicenseFileName), JsonConvert.SerializeObject(licInfo));
			}
			catch (Exception e ) {
				Logger<LicenseManager>(this).Error( e.ToString() );
			}
		}

		/// <summary>
		/// Valid only when the record's parsed serial equals one of ids by ordinal comparison, its
		/// part number equals the app constant, and the recomputed signature equals the stored one.
		/// A null partNumber throws instead of returning false.
		/// </summary>
		private bool CheckLicenseInfo(List<string> ids, LicenseInfo licenseInfo) {
			if (null == licenseInfo) {
				return false;
			}

			bool isValid = false;
			var parsedSN = AtomLicenseMethod.ParseIdFromSN(licenseInfo.hardwareSN);
			foreach(var id in ids) {
                if (parsedSN == id) {
                    isValid = true;
                    break;
                }
            }
			return isValid && licenseInfo.partNumber.Equals(LicenseConst.PartNumber) && licenseInfo.SignatureWithMixPWD (LicenseConst.MixPWD).Equals (licenseInfo.signature);
		}

		/// <summary>
		/// Same idea as CheckLicenseInfo, but the serial is matched case-insensitively with the
		/// current culture and there is no part number check.
		/// </summary>
		private bool CheckWarrantyInfo(List<string> ids, WarrantyInfo warrantyInfo) {
			if (null == warrantyInfo) {
				return false;
			}

			bool isValid = false;
			foreach(var id in ids) {
                if (string.Equals(warrantyInfo.SerialNumber, id, StringComparison.CurrentCultureIgnoreCase)) {
					isValid = true;
					break;
				}
			}
			return isValid && warrantyInfo.SignatureWithMixPWD (LicenseConst.MixPWD).Equals (warrantyInfo.Signature);
		}

		/// <summary>
		/// Throws if the file is missing; callers check the Has*File property first and catch
		/// exceptions.
		/// </summary>
		private string ReadFile(string file) {
			using (var stream = new StreamReader (new FileStream (file, FileMode.Open, FileAccess.Read), Encoding.UTF8)) {
				return stream.ReadToEnd ();
			}
		}

        /// <summary>
        /// Returns false for a blank path or content, creates the directory if needed, and
        /// truncates any existing file through FileMode.Create. Other IO errors are thrown to the
        /// caller.
        /// </summary>
        private bool WriteFile(string path, string content, Encoding encoding = null) {
            if (string.IsNullOrWhiteSpace(path) || string.IsNullOrWhiteSpace(content)) {
                return false;
            }

            if (!Directory.Exists(Path.GetDirectoryName(path))) {
                Directory.CreateDirectory(Path.GetDirectoryName(path));
            }
            using (var stream = new StreamWriter(new FileStream(path, FileMode.Create, FileAccess.Write), encoding == null ? Encoding.UTF8 : encoding)) {
                stream.Write(content);
                return true;
			}
		}

        /// <summary>
        /// MD5 gives 16 bytes, each written as two lowercase hex digits, so the result is always 32
        /// characters long.
        /// </summary>
        private static string GetMD5HashString(string str) {
            StringBuilder sb = new StringBuilder();

            byte[] crypt = System.Security.Cryptography.MD5.Create().ComputeHash(Encoding.UTF8.GetBytes(str));
            for (int i = 0; i < crypt.Length; ++i) {
                sb.Append(crypt[i].ToString("x2", CultureInfo.InvariantCulture).ToLowerInvariant());
            }

            return sb.ToString();
        }
    }
}
