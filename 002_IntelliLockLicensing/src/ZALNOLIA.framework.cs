/*
 * Declares a WCF service contract that takes and returns a byte array, plus two enums naming where
 * a license is kept and what a license check concluded; the enums hold only named values.
 */
using System.ServiceModel;
using System.Reflection;

[ServiceContract()]
[global::System.Reflection.Obfuscation(Exclude = true, StripAfterObfuscation = false)]
public interface IByteExchangeService
{
	[OperationContract]
	[global::System.Reflection.Obfuscation(Exclude = true, StripAfterObfuscation = false)]
	byte[] ProcessBytes(byte[] data);
}

namespace IntelliLock.Licensing {
	internal enum LicenseLocation
	{
		[global::System.Reflection.Obfuscation(Exclude = true, StripAfterObfuscation = false)]
		Inbuilt,
		[global::System.Reflection.Obfuscation(Exclude = true, StripAfterObfuscation = false)]
		ExternalAssembly,
		[global::System.Reflection.Obfuscation(Exclude = true, StripAfterObfuscation = false)]
		HDD,
	}
	internal enum LicenseStatus
	{
		/// <summary>
		/// Explicit numbers tie each status to a fixed integer, and NotChecked, being 0, is the
		/// default of an unset field.
		/// </summary>
		NotChecked = 0,
		Licensed = 1,
		EvaluationMode = 2,
		EvaluationExpired = 3,
		LicenseFileNotFound = 4,
		HardwareNotMatched = 5,
		InvalidSignature = 6,
		ServerValidationFailed = 7,
		Deactivated = 8,
		Reactivated = 9,
		FloatingLicenseUserExceeded = 10,
		FloatingLicenseServerError = 11,
		FullVersionExpired = 12,
		FloatingLicenseServerTimeout = 13
	}
}
