/*
 * Supplies component-model licenses from a per-type license file stored beside the type's module
 * and checked against a web service. When the file is missing, GetLicense shows a fetch dialog.
 * FetchLicense then asks the service for the license encrypted to this machine's RSA key
 * container, and CreateTrial is used if no license exists. CheckLicense decrypts the file and a
 * server time with that container key, verifies both against the embedded server public key, and
 * compares the expiry date and GUID. When MarkTimestamp reports true, the user may refetch and the
 * check runs again; failures return null or throw LicenseException depending on allowExceptions.
 */
using System;
using System.Text;
using System.Security.Cryptography;
using System.IO;
using System.ComponentModel;
using System.Globalization;
using System.Runtime.InteropServices;
using ObleTia.TradeStudio.Base;
using LicenseWebService = ObleTia.TradeStudio.Base.LicenseWebService;
using ObleTia.TradeStudio.Tools.Utility;
using System.Windows.Forms;

namespace ObleTia.TradeStudio.Tools.Licensing
{
	public class CSLicenseProvider:LicenseProvider 
	{
		/// <summary>
		/// Name of the key container shared by FetchLicense and CheckLicense; the public key sent
		/// to the service and the private key that decrypts the license must both come from this
		/// container.
		/// </summary>
		const string ContainerName = "{IxviToCSPKeyContainer}";
		/// <summary>
		/// Server public key used only to verify signatures on the license and on the server time;
		/// it is loaded into a separate RSA instance and decrypts nothing.
		/// </summary>
		private const string serverPublicKeyXml="<RSAKeyValue><Modulus>"+
			"sBxxY7xlrKpbBgQs+jBwNoNaKxxUI8oZ0q4xuNHlPRfi1WqBau6r9fJVbKLanmdKi2kgFMLN"+
			"Zz/glRLynsE7iSVLWZuggkLCcsRIg4iMZmjRLX1ddlDw5LiijPyv4kB13MjlfY+Qa392Y05L"+
			"R3lG95hvmJXYYBmywgI19mhRg4M="+
			"</Modulus><Exponent>AQAB</Exponent></RSAKeyValue>";


		/// <summary>
		/// Outcome of FetchLicense; GetLicense treats every value other than Success and
		/// LicenseNotExist as a failure.
		/// </summary>
		enum FetchLicenseResult
		{
			Success,
			Error,
		    LicenseNotExist,
			Cancel,
		}

		enum CreateTrialResult
		{
			Success,
			Error,
			AlreadyExist
		}

		/// <summary>
		/// Outcome of CheckLicense; GetLicense returns a license only for Success, and
		/// NewActiveLicense triggers the refetch prompt before the final switch.
		/// </summary>
		enum CheckLicenseResult
		{
			LicenseExpired,
			InvalidLicenseFileLength,
			CantGetSecureTime,
			CantDecryptFile,
			InvalidSignature,
			CantSetTimestamp,
			NewActiveLicense,
			Error,
			Success,
		}

		/// <summary>
		/// Web service client used for the license, trial, secure time and timestamp calls.
		/// </summary>
		private Service _service;

		/// <summary>
		/// Combines the folder of the module that defines the type with the type's full name and a
		/// .nLicense extension, e.g. type Ns.Foo from a module in folder D gives D\Ns.Foo.nLicense.
		/// </summary>
		public static string GetLicenseFileName(Type type)
		{
			string modulePath = type.Module.FullyQualifiedName;
			string folder = Path.GetDirectoryName(modulePath);
			return folder + "\\"+type.FullName+".nLicense";
		}

		
		public CSLicenseProvider():base()
		{
			_service = new Service();
		}

		/// <summary>
		/// Makes sure the container holds an exchange key pair that cannot be exported, sends its
		/// public half with the type GUID to the service, and writes the returned bytes over the
		/// license file; any exception is traced and reported as Error.
		/// </summary>
		private FetchLicenseResult FetchLicense(string fileName, Type type)
		{
			try
			{
				string publicKeyXml;
				byte[] encryptedLicense;
				RSACryptoServiceProvider CSP;
						
				CspParameters cspParam = new CspParameters();
				cspParam.KeyContainerName = ContainerName;

				#region CSP calculation

				// Native CryptoAPI calls let the container and key be created if they are missing,
				// and let the key's export permission be read before the managed provider opens
				// the same container.
				IntPtr hProv = IntPtr.Zero;

				//get context for provider
				if (!CryptoAPI.CryptAcquireContext(
					ref hProv,
					ContainerName,
					CryptoAPI.MS_DEF_PROV,
					CryptoAPI.PROV_RSA_FULL,0))
				{
					// Unable to get provider context;
					// try creating one with the given name
					if (!CryptoAPI.CryptAcquireContext(
						ref hProv,
						ContainerName,
						CryptoAPI.MS_DEF_PROV,
						CryptoAPI.PROV_RSA_FULL, CryptoAPI.CRYPT_NEWKEYSET))
					{
						return FetchLicenseResult.Error;
					}
				}

				// context acquired
				IntPtr hKey = IntPtr.Zero;

				// access the public/private key pair
				// try to get a handle to the exchange key-pair
				if (!CryptoAPI.CryptGetUserKey(
						hProv,
						CryptoAPI.AT_KEYEXCHANGE,
						ref hKey))
				{
					// Error - no exchange key pair
					// generate exchange key-pair
					if (!CryptoAPI.CryptGenKey(
							hProv,
							CryptoAPI.AT_KEYEXCHANGE,
							(uint)0x04000000,//1024bit
							ref hKey))
					{
						return FetchLicenseResult.Error;
					}
				}

				// have a handle to the key now

				//check key exportablility
				uint keyParams = 0;
				// KP_PERMISSIONS is returned as a 4-byte DWORD, so the buffer length passed in is
				// 4.
				uint keySizeparam= (uint) 4;
				if(!CryptoAPI.CryptGetKeyParam(hKey,
					CryptoAPI.KP_PERMISSIONS,
					ref keyParams,
					ref keySizeparam,
					0))
				{
					return FetchLicenseResult.Error;
				}
				// A key whose permissions include CRYPT_EXPORT is rejected, so licenses are
				// requested only for a key pair whose private half cannot be exported.
				if((keyParams & CryptoAPI.CRYPT_EXPORT)!=0)
				{
					return FetchLicenseResult.Error;
				}

				// release context
				CryptoAPI.CryptReleaseContext(hProv,0);

				#endregion

				// Opens the same named container through the managed provider; the public key
				// exported here must match the key CheckLicense later uses to decrypt.
				CSP = new RSACryptoServiceProvider(cspParam);
		
				publicKeyXml = CSP.ToXmlString(false);

				switch(_service.GetLicense(type.GUID,publicKeyXml,out encryptedLicense))
				{
					case LicenseWebService.GetLicenseResult.Error:
						return FetchLicenseResult.Error;
					case LicenseWebService.GetLicenseResult.LicenseNotExist:
						return FetchLicenseResult.LicenseNotExist;
					// Any other service result counts as success, and the encrypted license is
					// written as received, replacing any existing file.
					default:
						FileStream licenseFile = new FileStream(fileName,FileMode.Create);
						licenseFile.Write(encryptedLicense,0,encryptedLicense.Length);
						licenseFile.Close();
						return FetchLicenseResult.Success;
				}
			}
			catch(Exception err)
			{
				TraceFormatter.TraceUnhandled(err);
				return FetchLicenseResult.Error;
			}
		}

		/// <summary>
		/// Reads the file as one RSA block of KeySize/8 bytes (128 for a 1024-bit key) followed by
		/// the signature in the remaining bytes; a file shorter than one block gives
		/// InvalidLicenseFileLength. Only Success and NewActiveLicense set lic.
		/// </summary>
		private CheckLicenseResult CheckLicense(string fileName, Type type, object instance,out CSLicense lic)
		{
			lic = null;
			try
			{
				CspParameters cspParam = new CspParameters();
				cspParam.KeyContainerName = ContainerName;
				
				FileStream file = new FileStream(fileName,FileMode.Open);
				RSACryptoServiceProvider CSP = new RSACryptoServiceProvider(cspParam);
				string publicKeyXml = CSP.ToXmlString(false);
				if((CSP.KeySize/8) > file.Length)
					return CheckLicenseResult.InvalidLicenseFileLength;
				
				byte[] serverTimeIn45_6format;
				byte[] signatureOfServerTime;
				// The service returns the time encrypted to this container's public key plus a
				// signature over the plain time, so expiry is judged by the server's clock and not
				// the local one.
				if(!_service.GetSecureServerTime(publicKeyXml,out serverTimeIn45_6format,out signatureOfServerTime))
					return CheckLicenseResult.CantGetSecureTime;
				
				byte[] encripedLicense = new byte[CSP.KeySize/8];
				file.Read(encripedLicense,0,encripedLicense.Length);

				byte[] encripedSignatureOfLicense = new byte[file.Length - encripedLicense.Length];
				file.Read(encripedSignatureOfLicense,0,encripedSignatureOfLicense.Length);

				file.Close();
				
				byte[] licenseCopy;
                byte[] decriedServerTimeIn45_6format;

                try
                {
					// Both decryptions use OAEP padding; a different key or a corrupted block
					// raises CryptographicException, which is reported as CantDecryptFile.
					licenseCopy = CSP.Decrypt(encripedLicense,true);
					decriedServerTimeIn45_6format = CSP.Decrypt(serverTimeIn45_6format,true);
				}
				catch(CryptographicException)
				{
					return CheckLicenseResult.CantDecryptFile;
				}
			
				// Both signatures are MD5-based and are checked with the embedded server key in a
				// fresh provider, not the container key; if either fails, the result is
				// InvalidSignature.
				HashAlgorithm md5Hash = MD5.Create();
				CSP = new RSACryptoServiceProvider();
				CSP.FromXmlString(serverPublicKeyXml);
			
				if(! ( CSP.VerifyData(licenseCopy,md5Hash,encripedSignatureOfLicense) && CSP.VerifyData(decriedServerTimeIn45_6format,md5Hash,signatureOfServerTime) ) )
				{
					return CheckLicenseResult.InvalidSignature;
				}

				LicenseState licenseCopystate = new LicenseState();
				// The decrypted bytes are copied into unmanaged memory and marshaled into a
				// LicenseState, so their layout must match that struct; a buffer shorter than its
				// size throws and ends as Error.
				int size = Marshal.SizeOf(licenseCopystate.GetType());
				
				IntPtr stateptr = Marshal.AllocHGlobal(size);
				Marshal.Copy(licenseCopy,	0, stateptr, size);
				
				licenseCopystate = (LicenseState)Marshal.PtrToStructure(stateptr,licenseCopystate.GetType());
				Marshal.FreeHGlobal(stateptr);

				DateTimeFormatInfo dtfi = DateTimeFormatInfo.InvariantInfo;
				// The decrypted time is ASCII text parsed with the invariant culture; a parse
				// failure falls to the outer catch as Error.
				DateTime serverTime = DateTime.Parse(new ASCIIEncoding().GetString(decriedServerTimeIn45_6format),dtfi);
				// LicenseExpired covers both an expiry date before the server time and a license
				// issued for a different type GUID.
				if(licenseCopystate.licExpireDate < serverTime || type.GUID != licenseCopystate.appGUID)
				{
					return CheckLicenseResult.LicenseExpired;
				}

				try
				{
					// True yields NewActiveLicense with the decoded license, an exception yields
					// CantSetTimestamp, and false falls through to Success.
					if(_service.MarkTimestamp(licenseCopystate.licGUID))
					{
						lic = new CSLicense(licenseCopystate);
						return CheckLicenseResult.NewActiveLicense;
					}
				}
				catch(Exception)
				{
					return CheckLicenseResult.CantSetTimestamp;
				}
				
				lic = new CSLicense(licenseCopystate);
				return CheckLicenseResult.Success;
			}
			catch(Exception err)
			{
				TraceFormatter.TraceUnhandled(err);
				return CheckLicenseResult.Error;
			}

		}

		/// <summary>
		/// Shows the modal fetch form; only a Cancel result stops GetLicense, and any other result
		/// goes on to FetchLicense.
		/// </summary>
		private DialogResult LicenseWizard()
		{
			LicenseFetchForm form = new LicenseFetchForm();
			return form.ShowDialog();
		}

		/// <summary>
		/// Registers a trial for the type GUID and then downloads it through FetchLicense, so a
		/// trial that cannot be fetched still reports Error.
		/// </summary>
		private CreateTrialResult CreateTrial(string fileName, Type type )
		{
			try
			{
				switch(_service.GetTrialLicense(type.GUID))
				{
					case LicenseWebService.GetTrialLicenseResult.AlreadyExist:
						return CreateTrialResult.AlreadyExist;
					case LicenseWebService.GetTrialLicenseResult.Error:
						return CreateTrialResult.Error;
					default:
						if( FetchLicense(fileName, type) != FetchLicenseResult.Success )
							return CreateTrialResult.Error;
						return CreateTrialResult.Success;
				}
			}
			catch(Exception err)
			{
				TraceFormatter.TraceUnhandled(err);
				return CreateTrialResult.Error;
			}
		}

		/// <summary>
		/// May show a dialog and a message box, so it needs an interactive session. Each failure
		/// path returns null, or throws LicenseException with a message when allowExceptions is
		/// true.
		/// </summary>
		public override License GetLicense(LicenseContext context, Type type, object instance, bool allowExceptions)
		{
			string fileName = GetLicenseFileName(type);
			// Only a missing file starts the fetch flow; an existing file goes straight to
			// CheckLicense.
			if(!File.Exists(fileName))
			{
				if(LicenseWizard() == DialogResult.Cancel)
				{
					if(allowExceptions)
						throw new LicenseException(type,instance,Messages.CantFetchLicense);
					return null;
				}

				switch(FetchLicense(fileName, type))
				{
					case FetchLicenseResult.Success:
						break;
					// If the server has no license, a trial is requested; a trial that already
					// exists ends with the AlreadyExist message.
					case FetchLicenseResult.LicenseNotExist:
						switch(CreateTrial(fileName,type))
						{
							case CreateTrialResult.Success:
								break;
							case CreateTrialResult.AlreadyExist:
								if(allowExceptions)
									throw new LicenseException(type,instance,Messages.AlreadyExist);
								return null;
							default:
								if(allowExceptions)
									throw new LicenseException(type,instance,Messages.CantFetchLicense);
								return null;
						}
						break;
					default:
						if(allowExceptions)
							throw new LicenseException(type,instance,Messages.CantFetchLicense);
						return null;
				}
			}
			
			CSLicense lic;
			CheckLicenseResult result = CheckLicense(fileName, type, instance, out lic);

			// On NewActiveLicense the user may replace the file and rerun the check; answering No
			// keeps NewActiveLicense as the result, which reaches the default case below.
			if(result == CheckLicenseResult.NewActiveLicense)
			{
				if(MessageBox.Show(Messages.NewerLicenseAviable,Messages.NewerLicenseAviableCapition,MessageBoxButtons.YesNo)==DialogResult.Yes)
				{
					if(FetchLicense(fileName,type) != FetchLicenseResult.Success)
					{
						if(allowExceptions)
							throw new LicenseException(type,instance,Messages.CantFetchLicense);
						return null;
					}

					result = CheckLicense(fileName, type, instance, out lic);
				}
			}

			// Only Success returns the license; every other result gets the invalid-license
			// message with the result name appended, e.g. "(InvalidSignature)".
			switch(result)
			{
				case CheckLicenseResult.LicenseExpired:
					if(allowExceptions)
						throw new LicenseException(type,instance,Messages.LicenseInvalid+" ("+result+")");
					return null;
				case CheckLicenseResult.Success:
					return lic;
				default:
					if(allowExceptions)
						throw new LicenseException(type,instance,Messages.LicenseInvalid+" ("+result+")");
					return null;
			}
		}
	}
}
