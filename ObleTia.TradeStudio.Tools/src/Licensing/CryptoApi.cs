/*
 * Declares P/Invoke bindings to the Windows CryptoAPI in advapi32, crypt32 and cryptui, along with
 * the flag values, provider names and structures those calls take. CSLicenseProvider uses the
 * context, user key, key generation, key parameter and release calls to prepare a named key
 * container. Certificate store, export and viewer bindings sit alongside them, and showWin32Error
 * turns a Win32 error code into readable text.
 */
using System;
using System.Runtime.InteropServices;
using System.Text;
using System.Security.Cryptography;
using System.ComponentModel;

namespace ObleTia.TradeStudio.Tools.Licensing
{
	/// <summary>
	/// Marked non-CLS-compliant because its public members use unsigned integer types.
	/// </summary>
	[CLSCompliant(false)]
	public class CryptoAPI
	{
		#region Constants

		//dwEncodingType
		public const uint PKCS_7_ASN_ENCODING	= 0x00010000;
		/// <summary>
		/// Encoding flags are combined with bitwise OR, e.g. X509_ASN_ENCODING |
		/// PKCS_7_ASN_ENCODING gives 0x00010001.
		/// </summary>
		public const uint X509_ASN_ENCODING	= 0x00000001;

		//dwProvType
		public const uint	PROV_RSA_FULL = 1;

		//CryptAcquireContex
		public const uint CRYPT_VERIFYCONTEXT = 0xF0000000; 
		/// <summary>
		/// With PP_ENUMCONTAINERS, CRYPT_FIRST is passed to CryptGetProvParam to start an
		/// enumeration, and later calls pass 0 to continue it.
		/// </summary>
		public const uint CRYPT_FIRST = 1;

		//CryptGetProvParam
		public const uint PP_ENUMCONTAINERS = 2;
		public const uint PP_UNIQUE_CONTAINER = 36;

		//CryptGetUserKey
		public const uint AT_KEYEXCHANGE = 1;
		public const uint AT_SIGNATURE = 2;

		//CryptGetKeyParam CryptSetKeyParam
		public const uint KP_KEYLEN = 9;
		public const uint PUBLICKEYBLOB = 6;
		public const uint PRIVATEKEYBLOB = 7;
		/// <summary>
		/// KP_PERMISSIONS shares the value 6 with PUBLICKEYBLOB, but one is a key parameter id and
		/// the other a CryptExportKey blob type, so they go to different arguments.
		/// </summary>
		public const uint KP_PERMISSIONS     = 6;

		//CryptExportKey
		public const uint	CRYPT_EXPORT = 0x00000004;

		//CryptAcquireContext
		public const uint CRYPT_DELETEKEYSET = 16;
		/// <summary>
		/// CRYPT_NEWKEYSET creates the named container when plain acquisition fails, and
		/// CRYPT_DELETEKEYSET removes one.
		/// </summary>
		public const uint CRYPT_NEWKEYSET = 8;
		
		//CertGetCertificateContextProperty
		public const uint CERT_KEY_PROV_INFO_PROP_ID = 2;

		//providers, and stores that can be used with CertOpenSystemStore
		public const string MS_DEF_PROV = "Microsoft Base Cryptographic Provider v1.0";
		public const string MS_STRONG_PROV = "Microsoft Strong Cryptographic Provider";
		public const string MS_ENHANCED_PROV = "Microsoft Enhanced Cryptographic Provider v1.0";
		public const string MYSTORE = "MY";
		public const string OTHERSSTORE = "AddressBook";

		//CertFindCertificateInStore
		public const uint CERT_FIND_HASH = 65536;
		#endregion

		#region asymecryptic Apis

		#region imported apis

		/// <summary>
		/// These bindings return false on failure; only those declared with SetLastError=true keep
		/// the code for Marshal.GetLastWin32Error.
		/// </summary>
		[DllImport("advapi32.dll",EntryPoint="CryptGetUserKey",CharSet=CharSet.Auto,SetLastError=true)]
		public static extern bool CryptGetUserKey(System.IntPtr hProv,uint dwKeySpec,ref System.IntPtr phUserKey);

		/// <summary>
		/// Algid takes a key spec such as AT_KEYEXCHANGE, and the upper 16 bits of dwFlags hold the
		/// key length in bits.
		/// </summary>
		[DllImport("advapi32.dll",EntryPoint="CryptGenKey", CharSet=CharSet.Auto,SetLastError=true)]
		public static extern bool CryptGenKey(System.IntPtr hProv,uint Algid,uint dwFlags, ref System.IntPtr phKey);

		[DllImport("advapi32.dll",EntryPoint="CryptAcquireContext",CharSet=CharSet.Auto,SetLastError=true)]
		public static extern bool CryptAcquireContext(
			ref System.IntPtr hProv,
			string pszContainer, 
			string pszProvider,
			uint dwProvType, 
			uint dwFlags);

		[DllImport("advapi32.dll",EntryPoint="CryptReleaseContext")]
		public static extern bool CryptReleaseContext(System.IntPtr hProv,uint dwFlags);

		[DllImport("advapi32.dll",EntryPoint="CryptExportKey",SetLastError=true)]
		public static extern bool CryptExportKey(
				System.IntPtr hKey,
				System.IntPtr hExpKey,
				uint dwBlobType,
				uint dwFlags,
				[In,Out] byte[] pbData,
				ref uint dwDataLen);

		[DllImport("advapi32.dll",EntryPoint="CryptDestroyKey")]
		public static extern bool CryptDestroyKey(System.IntPtr hKey);

		/// <summary>
		/// The buffer is a single ref uint, so this fits only parameters returned as one DWORD,
		/// such as KP_PERMISSIONS or KP_KEYLEN, with dwDataLen set to 4.
		/// </summary>
		[DllImport("advapi32.dll",EntryPoint="CryptGetKeyParam")]
		public static extern bool CryptGetKeyParam(System.IntPtr hKey,uint dwParam,ref uint prop,ref uint dwDataLen,uint dwFlags);

		[DllImport("crypt32.dll",EntryPoint="CertOpenSystemStore",CharSet=CharSet.Auto,SetLastError=true)]
		public static extern IntPtr CertOpenSystemStore(IntPtr hCryptProv, string storename);

		[DllImport("crypt32.dll",EntryPoint="CertCloseStore",SetLastError=true)]
		public static extern bool CertCloseStore(IntPtr hCertStore,uint dwFlags);

		[DllImport("crypt32.dll",EntryPoint="CertFreeCertificateContext",SetLastError=true)]
		public static extern bool CertFreeCertificateContext(IntPtr hCertStore);
		
		[DllImport("crypt32.dll",EntryPoint="CertEnumCertificatesInStore",SetLastError=true)]
		public static extern IntPtr  CertEnumCertificatesInStore(IntPtr hCertStore, IntPtr pPrevCertContext);

		[DllImport("crypt32.dll",EntryPoint="CertGetCertificateContextProperty",SetLastError=true)]
		public static extern bool CertGetCertificateContextProperty(IntPtr pCertContext, uint dwPropId, IntPtr pvData, ref uint pcbData);
		
		[DllImport("advapi32.dll",EntryPoint="CryptGetProvParam",SetLastError=true)]
		public static extern bool CryptGetProvParam(IntPtr hProv, uint dwParam, [In, Out] byte[] pbData, ref uint dwDataLen,uint dwFlags);

		/// <summary>
		/// Overload that marshals the buffer as an ANSI string, for parameters returned as text
		/// such as container names.
		/// </summary>
		[DllImport("advapi32.dll",EntryPoint="CryptGetProvParam", SetLastError=true)]
		public static extern bool CryptGetProvParam(
			IntPtr hProv,
			uint dwParam,
			[MarshalAs(UnmanagedType.LPStr)] StringBuilder pbData,
			ref uint dwDataLen,
			uint dwFlags);

		/// <summary>
		/// Takes the search value as a HASH_BLOB by reference, matching the CERT_FIND_HASH find
		/// type.
		/// </summary>
		[DllImport("crypt32.dll", SetLastError=true)]
		public static extern IntPtr CertFindCertificateInStore(
			IntPtr pCertStore, 
			uint dwCertEncodingType,
			uint dwFindFlags, 
			uint dwFindType,
			ref HASH_BLOB phash,
			IntPtr pPrevCertCntxt);

		[DllImport("cryptui.dll", SetLastError=true)]
		public static extern bool CryptUIDlgViewCertificate(
			ref PCCRYPTUI_VIEWCERTIFICATE_STRUCT pCertViewInfo,
			ref bool pfPropertiesChanged);

		#endregion

		#region structures
		public struct CRYPT_KEY_PROV_INFO
		{
			[MarshalAs(UnmanagedType.LPWStr)] 
			public string ContainerName;
			[MarshalAs(UnmanagedType.LPWStr)] 
			public string ProvName;
			public uint ProvType;
			public uint Flags;
			public uint ProvParam;
			public IntPtr rgProvParam;
			public uint KeySpec;
		}

		/// <summary>
		/// Mirrors the BLOBHEADER and RSAPUBKEY fields at the start of a PUBLICKEYBLOB; the modulus
		/// follows them in the exported bytes.
		/// </summary>
		public struct PUBKEYBLOBHEADERS
		{
			public byte bType;
			public byte	bVersion;
			public short reserved;
			public uint aiKeyAlg;
			public uint magic;
			public uint bitlen;
			public uint pubexp;
		}


		/// <summary>
		/// Length-and-pointer pair; pbData must point to cbData bytes that stay valid for the whole
		/// call.
		/// </summary>
		public struct HASH_BLOB 
		{
			public int cbData; 
			public IntPtr pbData; 
		} 
        #endregion

		#endregion

		#region CryptUIDlgViewCertificate

		/// <summary>
		/// Passed by reference to native code, so field order and types must match the native
		/// structure, including the non-public fields, and dwSize is expected to hold its marshaled
		/// size.
		/// </summary>
		public struct PCCRYPTUI_VIEWCERTIFICATE_STRUCT 
		{ 
			public uint dwSize; 
			public IntPtr hwndParent; 
			public uint dwFlags; 
			public String szTitle; 
			public IntPtr pCertContext; 
			public IntPtr rgszPurposes; 
			uint cPurposes; 
			IntPtr hWVTStateData; 
			bool fpCryptProviderDataTrustedUsage; 
			uint idxSigner; 
			uint idxCert; 
			bool fCounterSigner; 
			uint idxCounterSigner; 
			uint cStores; 
			IntPtr rghStores; 
			uint cPropSheetPages; 
			IntPtr rgPropSheetPages; 
			public uint nStartPage; 
		} 

		#endregion

		#region Functions
		/// <summary>
		/// Builds a message from a Win32 error code, such as one from Marshal.GetLastWin32Error
		/// after a failed binding, using the system text that Win32Exception looks up.
		/// </summary>
		public static string showWin32Error(int errorcode)
		{
			Win32Exception w32ex = new Win32Exception(errorcode);
			return String.Format("({0}) {1}",w32ex.ErrorCode,w32ex.Message);
		}
		#endregion
	}
}
