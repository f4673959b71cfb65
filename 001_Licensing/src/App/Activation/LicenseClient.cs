/*
 * Sends one blocking activation request and returns the licence it gets back. It builds an
 * ActivationRequest from the product, the key and this machine's id, and posts it as JSON to the
 * configured address. The reply is read into a ProductLicense. Every failure reaches the caller as
 * a LicenseException, and its code tells apart missing configuration, a refused request, a
 * transport failure and an unreadable reply.
 */
using System;
using System.Net.Http;
using System.Text;
using System.Threading;
using Devart.LicensingService;
using Devart.Shell;
using Licensing;
using Licensing2;
using Newtonsoft.Json;

namespace App.Activation
{
	/// <summary>
	/// Asks the activation service for a product's licence. The address is the LicenseRequestUri
	/// setting; with none set, nothing is sent and the request fails with ServerNotConfigured.
	/// </summary>
	internal class LicenseClient
	{
		public ProductLicense RequestLicense(LicenseContext2 context, IProductInfo product, string licenseKey, string storageName, CancellationToken cancellationToken)
		{
			string uri = context.GetLicenseRequestUri();
			if (string.IsNullOrEmpty(uri))
			{
				throw LicenseException.Create(ErrorCode.ServerNotConfigured, null, product);
			}
			ActivationRequest request = new ActivationRequest(product, licenseKey, GetHardwareId());
			try
			{
				using (HttpClient client = new HttpClient())
				{
					StringContent body = new StringContent(JsonConvert.SerializeObject(request), Encoding.UTF8, "application/json");
					// Blocks the calling thread until the reply arrives. The token can cancel the
					// send, and a cancellation is reported below as ServerUnavailable.
					HttpResponseMessage response = client.PostAsync(uri, body, cancellationToken).GetAwaiter().GetResult();
					if (!response.IsSuccessStatusCode)
					{
						throw LicenseException.Create(ErrorCode.ActivationRefused, null, product);
					}
					ProductLicense license = ProductLicense.FromJson(response.Content.ReadAsStringAsync().GetAwaiter().GetResult());
					// A reply that parses but carries no LicenseData is treated the same as JSON
					// that cannot be read.
					if (license == null || license.LicenseData == null)
					{
						throw LicenseException.Create(ErrorCode.InvalidResponse, null, product);
					}
					return license;
				}
			}
			catch (OperationCanceledException exception)
			{
				throw LicenseException.Create(ErrorCode.ServerUnavailable, exception, product);
			}
			catch (HttpRequestException exception)
			{
				throw LicenseException.Create(ErrorCode.ServerUnavailable, exception, product);
			}
			catch (JsonException exception)
			{
				throw LicenseException.Create(ErrorCode.InvalidResponse, exception, product);
			}
		}

		/// <summary>
		/// Any failure to build the machine id is swallowed, so the request is still sent, with an
		/// empty id.
		/// </summary>
		private static string GetHardwareId()
		{
			try
			{
				return LicenseGuard.BuildMachineId();
			}
			catch
			{
				return "";
			}
		}
	}
}
