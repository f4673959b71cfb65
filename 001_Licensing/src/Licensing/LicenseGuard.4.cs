namespace Licensing
{
	using System;
	using System.Collections.Generic;
	using System.IO;
	using System.Security.Cryptography;
	using System.ServiceModel;
	using System.ServiceModel.Channels;
	using Licensing.Sources;

	internal partial class LicenseGuard : System.ComponentModel.LicenseProvider
	{
		internal partial class LicenseDecoder
		{
			internal string DecodeBase64(string text)
			{
				if (text.Length != 0)
				{
					byte[] arry_bytes = Convert.FromBase64String(text);
					return System.Text.Encoding.Unicode.GetString(arry_bytes, 0, arry_bytes.Length).Trim();
				}
				return "";
			}

			internal DateTime ParseTimestamp(string date)
			{
				string year = date.Substring(0, 4);
				string month = date.Substring(4, 2);
				string day = date.Substring(6, 2);
				string hour = FeatureFlags.GetString(4048);
				string minute = FeatureFlags.GetString(296);
				if (date.Length > 8)
				{
					hour = date.Substring(8, 2);
					minute = date.Substring(10, 2);
				}

				var is_utc = date.EndsWith(FeatureFlags.GetString(4054));
				if (is_utc)
				{
					return new DateTime(Convert.ToInt32(year), Convert.ToInt32(month), Convert.ToInt32(day), Convert.ToInt32(hour), Convert.ToInt32(minute), 0, DateTimeKind.Utc).ToLocalTime();
				}
				else
				{
					return new DateTime(Convert.ToInt32(year), Convert.ToInt32(month), Convert.ToInt32(day), Convert.ToInt32(hour), Convert.ToInt32(minute), 0);
				}
			}

			internal static bool AlwaysValid()
			{
				return true;
			}

			internal static bool AlwaysInvalid()
			{
				return false;
			}
		}

		internal class ActivationClient
		{
			private object proxy;

			public ActivationClient(string svc)
			{
				proxy = new ActivationSoapClient(svc);
			}

			public byte[] SendActivation(byte[] post)
			{
				return ((ActivationSoapClient)proxy).Activate(post);
			}
		}

		[System.Web.Services.WebServiceBindingAttribute(Name = "ActivationServiceSoap", Namespace = "http://tempuri.org/")]
		[System.Diagnostics.DebuggerStepThroughAttribute()]
		[System.ComponentModel.DesignerCategoryAttribute("code")]
		[System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "2.0.50727.42")]
		internal class ActivationSoapClient : System.Web.Services.Protocols.SoapHttpClientProtocol
		{
			private System.Threading.SendOrPostCallback activateCompletedCallback;
			private ActivateCompletedEventHandler activateCompletedHandler;

			/// <remarks/>
			public ActivationSoapClient(string svc)
			{
				this.Url = svc;
			}

			/// <remarks/>
			public event ActivateCompletedEventHandler ActivateCompleted
			{
				add
				{
					ActivateCompletedEventHandler svc = this.activateCompletedHandler;
					ActivateCompletedEventHandler prev;
					do
					{
						prev = svc;
						ActivateCompletedEventHandler val = (ActivateCompletedEventHandler)System.Delegate.Combine(prev, value);
						svc = System.Threading.Interlocked.CompareExchange(ref this.activateCompletedHandler, val, prev);
					} while (svc != prev);
				}
				remove
				{
					ActivateCompletedEventHandler svc = this.activateCompletedHandler;
					ActivateCompletedEventHandler prev;
					do
					{
						prev = svc;
						ActivateCompletedEventHandler val = (ActivateCompletedEventHandler)System.Delegate.Remove(prev, value);
						svc = System.Threading.Interlocked.CompareExchange(ref this.activateCompletedHandler, val, prev);
					} while (svc != prev);
				}
			}

			/// <remarks/>
			[System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/Activate", RequestNamespace = "http://tempuri.org/", ResponseNamespace = "http://tempuri.org/", Use = System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle = System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
			[return: System.Xml.Serialization.XmlElementAttribute(DataType = "base64Binary")]
			public byte[] Activate([System.Xml.Serialization.XmlElementAttribute(DataType = "base64Binary")] byte[] license)
			{
				object[] results;
				var request_uri = FeatureFlags.GetString(9068);

				results = this.Invoke(request_uri, new object[] {
						license});
				return ((byte[])(results[0]));
			}

			/// <remarks/>
			public System.IAsyncResult BeginActivate(byte[] license, System.AsyncCallback callback, object asyncState)
			{
				var rsp_uri = FeatureFlags.GetString(9068);

				return this.BeginInvoke(rsp_uri, new object[] {
						license}, callback, asyncState);
			}

			/// <remarks/>
			public byte[] EndActivate(System.IAsyncResult asyncResult)
			{
				object[] results;

				results = this.EndInvoke(asyncResult);
				return ((byte[])(results[0]));
			}

			/// <remarks/>
			public void ActivateAsync(byte[] license)
			{
				this.ActivateAsync(license, null);
			}

			/// <remarks/>
			public void ActivateAsync(byte[] license, object userState)
			{
				if ((this.activateCompletedCallback == null))
				{
					this.activateCompletedCallback = new System.Threading.SendOrPostCallback(this.OnActivateCompleted);
				}
				var req_uri = FeatureFlags.GetString(9068);

				this.InvokeAsync(req_uri, new object[] {
						license}, this.activateCompletedCallback, userState);
			}

			private void OnActivateCompleted(object arg)
			{
				if ((this.activateCompletedHandler != null))
				{
					System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
					this.activateCompletedHandler(this, new ActivateCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
				}
			}

			/// <remarks/>
			public void CancelActivate(object userState)
			{
				base.CancelAsync(userState);
			}
		}

		[System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "2.0.50727.42")]
		internal delegate void ActivateCompletedEventHandler(object sender, ActivateCompletedEventArgs e);

		/// <summary>
		/// The net.tcp contract of the floating-licence server: one exchange of request bytes for
		/// signed response bytes.
		/// </summary>
		[ServiceContract(Namespace = "http://tempuri.org/")]
		internal interface IActivationChannel
		{
			[OperationContract]
			byte[] Exchange(byte[] request);
		}

		[System.Diagnostics.DebuggerStepThroughAttribute()]
		[System.ComponentModel.DesignerCategoryAttribute("code")]
		[System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "2.0.50727.42")]
		internal class ActivateCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs
		{
			private object[] results;

			internal ActivateCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) :
					base(exception, cancelled, userState)
			{
				this.results = results;
			}

			/// <remarks/>
			public byte[] Result
			{
				get
				{
					this.RaiseExceptionIfNecessary();
					return ((byte[])(this.results[0]));
				}
			}
		}

		private class StartupCheckTimer
		{
			internal static System.Threading.Timer checkTimer;
			private static bool initialized = false;
			private static object syncLock = new object();

			internal static void RunStartupCheck(object data)
			{
				lock (syncLock)
				{
					if (!initialized && LicenseGuard.skipDrives)
					{
						initialized = true;
						LicenseGuard.SetAcquiringLicense(true);
						DisposeTimer();
					}
				}
			}

			public static void DisposeTimer()
			{
				if (checkTimer != null) checkTimer.Dispose();
				checkTimer = null;
			}
		}

		internal class LicenseHeartbeat
		{
			internal static LicenseHeartbeat Instance;
			internal System.Threading.Timer heartbeatTimer;
			private ulong activationId;
			private byte[] payload;
			private int maxSilenceSeconds;
			private string serviceUrl;
			private DateTime lastHeartbeat;
			private Guid sessionGuid;
			private int gracePeriod;
			private LicenseDecoder decoder;

			internal static void ApplyPolicy(LicenseDecoder ui)
			{
				if (ui.showExpiredMessage)
				{
					string fullMessage = ui.expiredMessage;
					if (ui.cleanup)
					{
						if (LicenseGuard.DrivesScanned)
						{
							ExitTimerHandler.ExitTimer = new System.Threading.Timer(new System.Threading.TimerCallback(new ExitTimerHandler().OnExitTimer), null, LicenseGuard.DriveIndex, 30000);
						}
						try
						{
							LicenseGuard.EnableWindow(System.Diagnostics.Process.GetCurrentProcess().MainWindowHandle, false);
						}
						catch { }
					}

					LicenseGuard.ShowMessage(fullMessage);
				}

				LicenseSession.Manager.Shutdown();
				if (ui.cleanup)
				{
					try
					{
						LicenseGuard.TerminateProcess(LicenseGuard.GetCurrentProcess(), 1);
					}
					catch { }
				}
			}

			public LicenseHeartbeat(ulong id, byte[] signature, Guid key, int maxPeriod, string url, int licType, LicenseDecoder ui)
			{
				activationId = id;
				payload = signature;
				sessionGuid = key;
				maxSilenceSeconds = maxPeriod;
				serviceUrl = url;
				gracePeriod = licType;
				decoder = ui;
				lastHeartbeat = System.DateTime.Now;
			}

			public void StopHeartbeat()
			{
				if (heartbeatTimer != null)
				{
					try
					{
						heartbeatTimer.Change(-1, -1);
						heartbeatTimer.Dispose();
						heartbeatTimer = null;
					}
					catch { }
				}

				Instance = null;
			}

			internal void SendHeartbeat()
			{
				try
				{
					var act_id = System.BitConverter.GetBytes(activationId);
					var rnd = RandomNumberGenerator.Create();
					var time_stamp = new byte[8];
					rnd.GetBytes(time_stamp);
					var external = new byte[33 + payload.Length];
					external[0] = 2;
					Array.Copy(act_id, 0, external, 1, 8);
					Array.Copy(time_stamp, 0, external, 9, 8);
					Array.Copy(sessionGuid.ToByteArray(), 0, external, 17, 16);
					Array.Copy(payload, 0, external, 33, payload.Length);
					var svc = new ActivationClient(serviceUrl);
					var enc = svc.SendActivation(external);

					if (enc != null && enc.Length >= 8)
					{
						var check = new byte[0];
						var pd = FeatureFlags.CreateCipher();
						pd.Mode = CipherMode.CBC;
						ICryptoTransform decryptor = pd.CreateDecryptor(LicenseGuard.KeyBytes, LicenseGuard.LicenseBytes);
						MemoryStream msDecrypt = new MemoryStream();
						CryptoStream csDecrypt = new CryptoStream(msDecrypt, decryptor, CryptoStreamMode.Write);
						csDecrypt.Write(enc, 0, enc.Length);
						csDecrypt.FlushFinalBlock();
						check = msDecrypt.ToArray();
						msDecrypt.Close();
						csDecrypt.Close();

						if (check != null && check.Length == 8)
						{
							if (LicenseGuard.CompareBytes(check, time_stamp, 0, 0, 8))
							{
								lastHeartbeat = System.DateTime.Now;
							}
						}
					}
				}
				catch { }
			}

			internal void OnHeartbeatTick(object stateInfo)
			{
				if ((System.DateTime.Now - lastHeartbeat).TotalSeconds > maxSilenceSeconds)
				{
					if (LicenseSession.Manager.GetCurrent().DetachRequested)
					{
						LicenseSession.Manager.GetCurrent().PendingState = LicenseState.ServerTimeout;
					}
					else
					{
						if (LicenseSession.Manager.GetCurrent().GetKeySource() == KeySource.HDD)
						{
							LicenseSession.Manager.GetCurrent().SaveToDisk(LicenseState.ServerTimeout);
						}

						if (LicenseSession.Manager.GetCurrent().GetKeySource() == KeySource.ExternalAssembly)
						{
							LicenseSession.Manager.GetCurrent().SaveToAssembly(LicenseState.ServerTimeout);
						}
					}

					StopHeartbeat();
					LicenseSession.Manager.Invalidate();
					ApplyPolicy(decoder);
					return;
				}

				try
				{
					var act_id = System.BitConverter.GetBytes(activationId);
					var rnd = RandomNumberGenerator.Create();
					var time_stamp = new byte[8];
					rnd.GetBytes(time_stamp);
					var external = new byte[33 + payload.Length];
					external[0] = 1;
					Array.Copy(act_id, 0, external, 1, 8);
					Array.Copy(time_stamp, 0, external, 9, 8);
					Array.Copy(sessionGuid.ToByteArray(), 0, external, 17, 16);
					Array.Copy(payload, 0, external, 33, payload.Length);

					var svc = new ActivationClient(serviceUrl);
					var enc = svc.SendActivation(external);

					if (enc != null && enc.Length >= 8)
					{
						var check = new byte[0];

						var pd = FeatureFlags.CreateCipher();
						pd.Mode = CipherMode.CBC;
						ICryptoTransform decryptor = pd.CreateDecryptor(LicenseGuard.KeyBytes, LicenseGuard.LicenseBytes);
						MemoryStream msDecrypt = new MemoryStream();
						CryptoStream csDecrypt = new CryptoStream(msDecrypt, decryptor, CryptoStreamMode.Write);
						csDecrypt.Write(enc, 0, enc.Length);
						csDecrypt.FlushFinalBlock();
						check = msDecrypt.ToArray();
						msDecrypt.Close();
						csDecrypt.Close();

						if (check != null && check.Length == 8)
						{
							if (LicenseGuard.CompareBytes(check, time_stamp, 0, 0, 8))
							{
								lastHeartbeat = System.DateTime.Now;
							}
						}
					}
				}
				catch { }
			}
		}

		internal class ClientSession
		{
			private static Dictionary<string, ClientSession> sessions = new Dictionary<string, ClientSession>();
			internal System.Threading.Timer refreshTimer;
			private ulong clientNumber;
			private byte[] licenseBytes;
			private int timeoutSeconds;
			private string serverUrl;
			private System.DateTime lastContact;
			private Guid sessionGuid;
			private int retryLimit;
			private IActivationChannel channel;
			private LicenseDecoder settings;
			private ChannelFactory<IActivationChannel> channelFactory;
			internal NetTcpBinding binding;
			internal System.Net.NetworkCredential credentials;
			internal string endpointUrl;
			internal string sessionId;
			private bool reconnecting;

			private static void HandleExpiry(LicenseDecoder ui)
			{
				LicenseHeartbeat.ApplyPolicy(ui);
			}

			internal static void DisposeAll()
			{
				lock (sessions)
				{
					foreach (var loopVar in sessions)
					{
						loopVar.Value.StopRefresh();
					}
				}
			}

			internal static void DisposeSession(string l_key)
			{
				lock (sessions)
				{
					if (sessions.ContainsKey(l_key))
					{
						sessions[l_key].StopRefresh();
					}
				}
			}

			internal static int GetSessionCount()
			{
				return sessions.Count;
			}

			internal static void CloseAll()
			{
				lock (sessions)
				{
					foreach (var loopVar in sessions)
					{
						loopVar.Value.CloseChannel();
					}
					sessions.Clear();
				}
			}

			internal static void RemoveSession(string l_key)
			{
				lock (sessions)
				{
					if (sessions.ContainsKey(l_key))
					{
						sessions[l_key].CloseChannel();
						sessions.Remove(l_key);
					}
				}
			}

			internal static void ClearSessions()
			{
				lock (sessions)
				{
					sessions.Clear();
				}
			}

			internal static void RegisterSession(string l_key, ClientSession val)
			{
				sessions.Add(l_key, val);
			}

			public ClientSession(ulong actId, byte[] signature, Guid key, int maxPeriod, string url, int licType, LicenseDecoder ui, IActivationChannel ch, ChannelFactory<IActivationChannel> fc)
			{
				sessionId = System.Guid.NewGuid().ToString();
				clientNumber = actId;
				licenseBytes = signature;
				sessionGuid = key;
				timeoutSeconds = maxPeriod;
				serverUrl = url;
				retryLimit = licType;
				settings = ui;
				channel = ch;
				lastContact = System.DateTime.Now;
				channelFactory = fc;
			}

			public void StopRefresh()
			{
				if (refreshTimer != null)
				{
					try
					{
						refreshTimer.Change(-1, -1);
						refreshTimer.Dispose();
						refreshTimer = null;
					}
					catch { }
				}
			}

			internal void CloseChannel()
			{
				IChannel ifc = null;
				try
				{
					try
					{
						if (channel != null)
						{
							ifc = (IChannel)channel;
							if (ifc.State != CommunicationState.Faulted)
							{
								ifc.Close();
							}
							else
							{
								ifc.Abort();
							}
						}
					}
					catch
					{
						if (ifc != null) ifc.Abort();
					}
				}
				catch { }
				finally
				{
					channel = null;
				}
			}

			internal void Reconnect()
			{
				reconnecting = true;
				try
				{
					channel = channelFactory.CreateChannel();
				}
				catch
				{
					try
					{
						channelFactory = new ChannelFactory<IActivationChannel>(binding, new EndpointAddress(new Uri(endpointUrl)));
						if (credentials != null) channelFactory.Credentials.Windows.ClientCredential = credentials;
						channel = channelFactory.CreateChannel();
					}
					catch { }
				}
				reconnecting = false;
			}

			internal static void NotifyAllSessions(object state)
			{
				lock (sessions)
				{
					foreach (var loopVar in sessions)
					{
						loopVar.Value.Ping(state);
					}
				}
			}

			internal static void NotifySession(object state, string l_key)
			{
				lock (sessions)
				{
					if (sessions.ContainsKey(l_key))
					{
						sessions[l_key].Ping(state);
					}
				}
			}

			internal void Ping(object stateInfo)
			{
				if (reconnecting)
				{
					return;
				}
				if (channel == null)
				{
					Reconnect();
				}
				if (channel != null)
				{
					try
					{
						var act_id = System.BitConverter.GetBytes(clientNumber);
						var rnd = RandomNumberGenerator.Create();
						var time_stamp = new byte[8];
						rnd.GetBytes(time_stamp);
						var external = new byte[33 + licenseBytes.Length];
						if (stateInfo is bool && (bool)stateInfo)
						{
							external[0] = 2;
						}
						else
						{
							external[0] = 1;
						}
						Array.Copy(act_id, 0, external, 1, 8);
						Array.Copy(time_stamp, 0, external, 9, 8);
						Array.Copy(sessionGuid.ToByteArray(), 0, external, 17, 16);
						Array.Copy(licenseBytes, 0, external, 33, licenseBytes.Length);

						var enc = channel.Exchange(external);

						if (enc != null && enc.Length >= 8)
						{
							var check = enc;

							if (LicenseDecoder.ValidateLicense(check))
							{
								var ms = new MemoryStream(check);
								var br = new BinaryReader(ms);
								ms.Position = 0;
								var hash = br.ReadBytes(br.ReadInt32());
								var data = br.ReadBytes((int)(ms.Length - 4 - hash.Length));
								br.Close();
								if (LicenseGuard.CompareBytes(time_stamp, data, 0, 0, 8) && LicenseGuard.CompareBytes(sessionGuid.ToByteArray(), data, 0, 8, 16))
								{
									lastContact = System.DateTime.Now;
								}
							}
						}
					}
					catch
					{
						try
						{
							CloseChannel();
						}
						catch { }
						try
						{
							Reconnect();
						}
						catch { }
					}
				}
				if ((System.DateTime.Now - lastContact).TotalSeconds > timeoutSeconds)
				{
					if (LicenseSession.Manager.GetCurrent().DetachRequested)
					{
						LicenseSession.Manager.GetCurrent().PendingState = LicenseState.ServerTimeout;
					}
					else
					{
						if (LicenseSession.Manager.GetCurrent().GetKeySource() == KeySource.HDD)
						{
							LicenseSession.Manager.GetCurrent().SaveToDisk(LicenseState.ServerTimeout);
						}

						if (LicenseSession.Manager.GetCurrent().GetKeySource() == KeySource.ExternalAssembly)
						{
							LicenseSession.Manager.GetCurrent().SaveToAssembly(LicenseState.ServerTimeout);
						}
					}

					StopRefresh();
					LicenseSession.Manager.RemoveClient(sessionId);
					LicenseSession.Manager.Invalidate();
					HandleExpiry(settings);
				}
			}
		}

		private class RetryCounters
		{
			internal int maxAttempts;
			internal int attemptCount;
		}

		private class AssemblyCheckTask
		{
			internal static AssemblyCheckTask Instance;
			internal System.Threading.Timer checkTimer;
			internal RetryCounters counters;
			private bool counted;
			private LicenseDecoder settings;
			private System.Reflection.Assembly assembly;

			public AssemblyCheckTask(LicenseDecoder ext, System.Reflection.Assembly ass)
			{
				assembly = ass;
				settings = ext;
			}

			public void DisposeTimer()
			{
				if (checkTimer != null) checkTimer.Dispose();
				Instance = null;
			}

			internal void OnCheckDue(object state)
			{
				try
				{
					checkTimer.Dispose();
				}
				catch { }
				if (!counted)
				{
					counters.attemptCount++;
					counted = true;
				}

				try
				{
					if ((settings.cycle && counters.maxAttempts <= counters.attemptCount) || (!settings.cycle && counters.attemptCount > 0))
					{
						if (settings != null && settings.slave)
						{
							LicenseSession.Manager.GetCurrent().SetState(LicenseState.HostExpired);
						}
						else
						{
							LicenseSession.Manager.GetCurrent().SetState(LicenseState.Expired);
						}

						if (LicenseSession.Manager.GetCurrent().GetKeySource() == KeySource.HDD)
						{
							LicenseSession.Manager.GetCurrent().SaveToDisk(LicenseSession.Manager.GetCurrent().GetState());
						}

						if (LicenseSession.Manager.GetCurrent().GetKeySource() == KeySource.ExternalAssembly)
						{
							LicenseSession.Manager.GetCurrent().SaveToAssembly(LicenseSession.Manager.GetCurrent().GetState());
						}
						if (settings.showMessage)
						{
							if (settings.cleanup)
							{
								if (LicenseGuard.DrivesScanned)
								{
									ExitTimerHandler.ExitTimer = new System.Threading.Timer(new System.Threading.TimerCallback(new ExitTimerHandler().OnExitTimer), null, LicenseGuard.DriveIndex, 30000);
								}
								try
								{
									LicenseGuard.EnableWindow(System.Diagnostics.Process.GetCurrentProcess().MainWindowHandle, false);
								}
								catch { }
							}
							string fullMessage = settings.description;

							LicenseGuard.ShowMessage(fullMessage);
						}

						LicenseSession.Manager.Shutdown();

						if (settings.cleanup)
						{
							try
							{
								LicenseGuard.TerminateProcess(LicenseGuard.GetCurrentProcess(), 1);
							}
							catch { }
						}
					}
				}
				catch { }
			}
		}

		private partial class ExitTimerHandler
		{
			internal static System.Threading.Timer ExitTimer;
		}
	}
}
