/*
 * Exposes a COM-visible gateway that forwards every call to a WCF channel typed by IKNmAdmPrWCF,
 * turning COM variants such as DBNull or scalars into the object[] shapes the contract takes, and
 * turning WCF errors into COMException. Set_Appserver must run first: it stores its two arguments
 * and builds the channel, and ProgramLogin stores its input. Together these let InicializaServer
 * rebuild the channel and replay the login. Some methods call it and retry once after a
 * communication or timeout error; the others report a fixed inactivity text or return an error
 * code. Dispose closes or aborts the channel depending on its state.
 */
using System;
using System.Runtime.InteropServices;

namespace KNmAdmPrBD
{
	/// <summary>
	/// COM interface for the gateway's own operations; the class also implements Midas.IAppServer
	/// for the AS_ members.
	/// </summary>
	[Guid("A40BF92A-49C7-4648-B72A-2A4DEA1BCB1A")]
	[ComVisible(true)]
	public interface IAppServerGateway 
	{
		/// <summary>
		/// Must be called before any other member: until then the channel is null, so calls fail
		/// with a NullReferenceException that the generic catch wraps as a COMException.
		/// </summary>
		void Set_Appserver(string valueA, string valueB);
		int ProgramLogin(Object p_data_in, out Object p_data_out, out String p_txtError);
		int Generic(Object pDataIN, out Object pDataOUT);
		DateTime BuscarFechaServidor();
		void ActualizarSalidas(String pStCodProg);
		void BuscarPathProgramaArreglo(Object pArrPrograma, String pStParams, String pStTipUsua, String pStCodUsua, out Object pDataOUT);
		int GenerarRMT(Object pDataIN);
		void AsignaEmpresa(Object pDataIN);
		int EjecutarSQL(Object pDataIN, out Object pDataOUT, out String pStError);
		int Procesar(Object pDataIn, out Object pDataOut, out String pStError);
		int Progreso(Object pDataIn, out Object pDataOut, out String pStError);
		int CopyRecord_Svr(ref Object pDataIn, out Object pDataOut);
	}

	/// <summary>
	/// AutoDual exposes the class's members to COM through a dual interface, and the ProgId lets
	/// COM clients create the class by name.
	/// </summary>
	[ClassInterface(ClassInterfaceType.AutoDual)]
	[ComVisible(true)]
	[Guid("71C5EE75-7939-4ED8-A760-C53DD8F131EC")]
	[ProgId("KNmAdmPrBD.KNmAdmPr")]
	public class KNmAdmPr : IAppServerGateway, Midas.IAppServer, IDisposable
	{
		/// <summary>
		/// Current service channel. It is null until Set_Appserver runs, and each reconnect
		/// replaces it.
		/// </summary>
		private ServiceReference.IKNmAdmPrWCF com = null;
		/// <summary>
		/// Text reporting that the inactivity time was exceeded. It is appended to the exception
		/// type name when a communication or timeout error is reported without a retry.
		/// </summary>
		private string Message = "El tiempo de inactividad ha sido superado, por favor ingrese nuevamente";
		/// <summary>
		/// g_data_in keeps the last login input so a reconnect can send it again; g_data_out
		/// receives the replayed login's output.
		/// </summary>
		private object g_data_in = null, g_data_out = null;
		private string g_Txterror = null;
		/// <summary>
		/// Arguments of the last Set_Appserver call, reused by InicializaServer to build a
		/// replacement channel.
		/// </summary>
		private string g_valueA = null, g_valueB = null;
		public KNmAdmPr()
		{
		}

		#region ASSERVER INTERFACE

		/// <summary>
		/// Rebuilds the channel from the saved connection values and replays the last login. It
		/// relies on Set_Appserver and ProgramLogin having been called earlier on this instance.
		/// </summary>
		private void InicializaServer()
		{
			Set_Appserver(g_valueA, g_valueB);

			// A return of 1 from ProgramLogin is treated as a failed login, including a
			// CommunicationException or timeout during login; its error text becomes the COM error.
			if (ProgramLogin(g_data_in, out g_data_out, out g_Txterror) == 1)
			{
				throw new COMException(g_Txterror);
			}
		}

		/// <summary>
		/// Sends the delta to the service. After a communication or timeout error it reconnects and
		/// tries exactly once more.
		/// </summary>
		public Object AS_ApplyUpdates(string ProviderName, Object Delta, int MaxErrors, out int ErrorCount, ref object OwnerData)
		{
			try
			{
				Object resultado = com.AS_ApplyUpdates(ProviderName, Delta, MaxErrors, out ErrorCount, ref OwnerData);
				// A null result becomes DBNull.Value, so the COM caller receives a Null variant
				// instead of an empty one.
				return (resultado == null) ? DBNull.Value : resultado;
			}
			catch (System.ServiceModel.FaultException e)
			{
				throw new COMException(e.Message);
			}
			catch (System.ServiceModel.CommunicationException)
			{
				// The retry runs inside a catch clause. If the retry or the reconnect throws, the
				// sibling catch clauses do not see that exception, so it reaches the caller as is,
				// without being wrapped.
				InicializaServer();
				Object resultado = com.AS_ApplyUpdates(ProviderName, Delta, MaxErrors, out ErrorCount, ref OwnerData);
				return (resultado == null) ? DBNull.Value : resultado;
			}
			catch (System.TimeoutException)
			{
				InicializaServer();
				Object resultado = com.AS_ApplyUpdates(ProviderName, Delta, MaxErrors, out ErrorCount, ref OwnerData);
				return (resultado == null) ? DBNull.Value : resultado;
			}
			catch (Exception e)
			{
				// The type name and message are joined with no separator, for example
				// "System.InvalidCastException" followed directly by the message text.
				throw new COMException(e.GetType().FullName + e.Message);
			}
		}

		/// <summary>
		/// Normalizes the COM inputs before calling: a null CommandText becomes "", and a DBNull
		/// Params becomes "".
		/// </summary>
		public Object AS_GetRecords(string ProviderName, int Count, out int RecsOut, int Options, String CommandText,
																				ref Object Params, ref Object OwnerData)
		{
			if (CommandText == null) CommandText = "";
			if (Params is DBNull) Params = "";

			// The contract wants an array, so a scalar is wrapped. For example, Params = 5 becomes
			// { 5 }, and a DBNull (already turned into "") becomes { "" }.
			Object[] loc_Params = (Params is Object[]) ? (Object[])Params : new Object[] { Params };

			try
			{
				Object resultado = com.AS_GetRecords(ProviderName, Count, out RecsOut, Options, CommandText, ref loc_Params, ref OwnerData);
				// The caller's ref Params is reset to "" on success, so any values the service
				// wrote back into loc_Params are not returned.
				Params = "";
				return resultado;
			}
			catch (System.ServiceModel.FaultException e)
			{
				throw new COMException(e.Message);
			}
			catch (System.ServiceModel.CommunicationException)
			{
				InicializaServer();
				Object resultado = com.AS_GetRecords(ProviderName, Count, out RecsOut, Options, CommandText, ref loc_Params, ref OwnerData);
				Params = "";
				return resultado;
			}
			catch (System.TimeoutException)
			{
				InicializaServer();
				Object resultado = com.AS_GetRecords(ProviderName, Count, out RecsOut, Options, CommandText, ref loc_Params, ref OwnerData);
				Params = "";
				return resultado;
			}
			catch (Exception e)
			{
				throw new COMException(e.GetType().FullName + e.Message);
			}
		}

		/// <summary>
		/// Only a communication error triggers a reconnect and retry here; a timeout is reported
		/// with the inactivity text.
		/// </summary>
		public Object AS_DataRequest(string ProviderName, Object Data)
		{
			// This cast sits outside the try, so a non-array Data raises an InvalidCastException
			// that is not converted to a COMException. A null Data passes through as null.
			Object[] loc_Data = (!(Data is DBNull)) ? (Object[])Data : new Object[] { "" };
			try
			{
				return com.AS_DataRequest(ProviderName, loc_Data);
			}
			catch (System.ServiceModel.FaultException e)
			{
				throw new COMException(e.Message);
			}
			catch (System.ServiceModel.CommunicationException)
			{
				InicializaServer();
				return com.AS_DataRequest(ProviderName, loc_Data);
			}
			catch (System.TimeoutException e)
			{
				// Unlike the AS_ApplyUpdates and AS_GetRecords paths, a timeout here is not
				// retried.
				throw new COMException(e.GetType().FullName + Message);
			}
			catch (Exception e)
			{
				throw new COMException(e.GetType().FullName + e.Message);
			}
		}

		public Object AS_GetProviderNames()
		{
			try
			{
				return com.AS_GetProviderNames();
			}
			catch (System.ServiceModel.FaultException e)
			{
				throw new COMException(e.Message);
			}
			catch (System.ServiceModel.CommunicationException)
			{
				InicializaServer();
				return com.AS_GetProviderNames();
			}
			catch (System.TimeoutException e)
			{
				throw new COMException(e.GetType().FullName + Message);
			}
			catch (Exception e)
			{
				throw new COMException(e.GetType().FullName + e.Message);
			}
		}

		public Object AS_GetParams(string ProviderName, ref Object OwnerData)
		{
			try
			{
				return com.AS_GetParams(ProviderName, ref OwnerData);
			}
			catch (System.ServiceModel.FaultException e)
			{
				throw new COMException(e.Message);
			}
			catch (System.ServiceModel.CommunicationException)
			{
				InicializaServer();
				return com.AS_GetParams(ProviderName, ref OwnerData);
			}
			catch (System.TimeoutException e)
			{
				throw new COMException(e.GetType().FullName + Message);
			}
			catch (Exception e)
			{
				throw new COMException(e.GetType().FullName + e.Message);
			}
		}

		public Object AS_RowRequest(string ProviderName, Object Row, int RequestType, ref Object OwnerData)
		{
			try
			{
				return com.AS_RowRequest(ProviderName, Row, RequestType, ref OwnerData);
			}
			catch (System.ServiceModel.FaultException e)
			{
				throw new COMException(e.Message);
			}
			catch (System.ServiceModel.CommunicationException)
			{
				InicializaServer();
				return com.AS_RowRequest(ProviderName, Row, RequestType, ref OwnerData);
			}
			catch (System.TimeoutException e)
			{
				throw new COMException(e.GetType().FullName + Message);
			}
			catch (Exception e)
			{
				throw new COMException(e.GetType().FullName + e.Message);
			}
		}

		/// <summary>
		/// Unlike the other AS_ members, this one never reconnects. A communication error is passed
		/// on with only its message.
		/// </summary>
		public void AS_Execute(string ProviderName, string CommandText, ref Object Params, ref Object OwnerData)
		{
			try
			{
				com.AS_Execute(ProviderName, CommandText, ref Params, ref OwnerData);
			}
			catch (System.ServiceModel.FaultException e)
			{
				throw new COMException(e.Message);
			}
			catch (System.ServiceModel.CommunicationException e)
			{
				throw new COMException(e.Message);
			}
			catch (System.TimeoutException e)
			{
				throw new COMException(e.GetType().FullName + Message);
			}
			catch (Exception e)
			{
				throw new COMException(e.GetType().FullName + e.Message);
			}
		}

		#endregion

		/// <summary>
		/// Empty handler. Nothing subscribes it to the channel.
		/// </summary>
		private void OnChannelFaulted(object sender, EventArgs e) { }

		/// <summary>
		/// Saves the values first, so a later reconnect rebuilds the channel with the same
		/// arguments.
		/// </summary>
		public void Set_Appserver(string valueA, string valueB)
		{
			g_valueA = valueA;
			g_valueB = valueB;
			// The previous channel is usually the one that just failed, so it is aborted rather
			// than closed before the new one replaces it.
			if (com != null)
				((System.ServiceModel.IClientChannel)com).Abort();
			// Builds a fresh channel through ServiceWrapper from the same two values; a new
			// channel means a new session on this session-required contract.
			com = new KactusDiscovery.ServiceWrapper<ServiceReference.IKNmAdmPrWCF>(valueA, valueB).Channel;
		}

		/// <summary>
		/// Saves the login input before calling the service, so InicializaServer can replay it even
		/// if this call fails.
		/// </summary>
		public int ProgramLogin(Object p_data_in, out Object p_data_out, out String p_txtError)
		{
			try
			{
				g_data_in = p_data_in;
				// This cast is inside the try, so a non-array input ends up as a COMException that
				// carries only the exception message.
				Object[] pDataIN = (Object[])p_data_in;
				Object[] pDataOUT;
				int valor = com.ProgramLogin(pDataIN, out pDataOUT, out p_txtError);
				p_data_out = pDataOUT;
				return valor;
			}
			catch (System.ServiceModel.FaultException e)
			{
				throw new COMException(e.Message);
			}
			catch (System.ServiceModel.CommunicationException e)
			{
				// On a communication or timeout error it returns 1 with a boxed 0 as output and
				// the exception text as the error, instead of throwing.
				p_data_out = 0;
				p_txtError = e.Message;
				return 1;
			}
			catch (System.TimeoutException e)
			{
				p_data_out = 0;
				p_txtError = e.Message;
				return 1;
			}
			catch (Exception e)
			{
				throw new COMException(e.Message);
			}
		}

		/// <summary>
		/// DBNull input becomes { "" }. Any other non-array input fails at the cast before the try
		/// and is not wrapped. This method never reconnects.
		/// </summary>
		public int Generic(Object pDataIN, out Object pDataOUT)
		{
			Object[] loc_Data = (pDataIN is DBNull) ? new Object[] { "" } : (Object[])pDataIN;
			try
			{
				Object[] loc_DataOut;
				int valor = com.Generic(loc_Data, out loc_DataOut);
				pDataOUT = loc_DataOut;
				return valor;
			}
			catch (System.ServiceModel.FaultException e)
			{
				throw new COMException(e.Message);
			}
			catch (System.ServiceModel.CommunicationException e)
			{
				// Communication errors are reported with the inactivity text rather than the
				// exception's own message.
				throw new COMException(e.GetType().FullName + Message);
			}
			catch (System.TimeoutException e)
			{
				throw new COMException(e.GetType().FullName + Message);
			}
			catch (Exception e)
			{
				throw new COMException(e.GetType().FullName + e.Message);
			}
		}

		/// <summary>
		/// Returns the service's date as is. From here on, error text puts two spaces between the
		/// type name and the message.
		/// </summary>
		public DateTime BuscarFechaServidor()
		{
			try
			{
				return com.BuscarFechaServidor();
			}
			catch (System.ServiceModel.FaultException e)
			{
				throw new COMException(e.Message);
			}
			catch (System.ServiceModel.CommunicationException e)
			{
				throw new COMException(e.GetType().FullName + "  " + Message);
			}
			catch (System.TimeoutException e)
			{
				throw new COMException(e.GetType().FullName + "  " + Message);
			}
			catch (Exception e)
			{
				throw new COMException(e.GetType().FullName + "  " + e.Message);
			}
		}

		/// <summary>
		/// Forwards the single code; every channel error becomes a COMException and none of them is
		/// retried.
		/// </summary>
		public void ActualizarSalidas(String pStCodProg)
		{
			try
			{
				com.ActualizarSalidas(pStCodProg);
			}
			catch (System.ServiceModel.FaultException e)
			{
				throw new COMException(e.Message);
			}
			catch (System.ServiceModel.CommunicationException e)
			{
				throw new COMException(e.GetType().FullName + "  " + Message);
			}
			catch (System.TimeoutException e)
			{
				throw new COMException(e.GetType().FullName + "  " + Message);
			}
			catch (Exception e)
			{
				throw new COMException(e.GetType().FullName + "  " + e.Message);
			}
		}

		/// <summary>
		/// Converts the program array, then hands the service's output array back as a plain Object
		/// for COM.
		/// </summary>
		public void BuscarPathProgramaArreglo(Object pArrPrograma, String pStParams, String pStTipUsua, String pStCodUsua,
			out Object pDataOUT)
		{
			try
			{
				Object[] pDataIN = (Object[])pArrPrograma;
				Object[] loc_DataOut;
				com.BuscarPathProgramaArreglo(pDataIN, pStParams, pStTipUsua, pStCodUsua, out loc_DataOut);
				pDataOUT = loc_DataOut;
			}
			catch (System.ServiceModel.FaultException e)
			{
				throw new COMException(e.Message);
			}
			catch (System.ServiceModel.CommunicationException e)
			{
				throw new COMException(e.GetType().FullName + "  " + Message);
			}
			catch (System.TimeoutException e)
			{
				throw new COMException(e.GetType().FullName + "  " + Message);
			}
			catch (Exception e)
			{
				throw new COMException(e.GetType().FullName + "  " + e.Message);
			}
		}

		/// <summary>
		/// Casts inline, so a non-array input becomes a COMException through the generic catch.
		/// </summary>
		public int GenerarRMT(Object pDataIN)
		{
			try
			{
				return com.GenerarRMT((Object[])pDataIN);
			}
			catch (System.ServiceModel.FaultException e)
			{
				throw new COMException(e.Message);
			}
			catch (System.ServiceModel.CommunicationException e)
			{
				throw new COMException(e.GetType().FullName + "  " + Message);
			}
			catch (System.TimeoutException e)
			{
				throw new COMException(e.GetType().FullName + "  " + Message);
			}
			catch (Exception e)
			{
				throw new COMException(e.GetType().FullName + "  " + e.Message);
			}
		}

		/// <summary>
		/// Forwards the array with no result. It never reconnects, unlike EjecutarSQL.
		/// </summary>
		public void AsignaEmpresa(Object pDataIN)
		{
			try
			{
				Object[] loc_pDataIN = (Object[])pDataIN;
				com.AsignaEmpresa(loc_pDataIN);
			}
			catch (System.ServiceModel.FaultException e)
			{
				throw new COMException(e.Message);
			}
			catch (System.ServiceModel.CommunicationException e)
			{
				throw new COMException(e.GetType().FullName + "  " + Message);
			}
			catch (System.TimeoutException e)
			{
				throw new COMException(e.GetType().FullName + "  " + Message);
			}
			catch (Exception e)
			{
				throw new COMException(e.GetType().FullName + "  " + e.Message);
			}
		}

		/// <summary>
		/// Like AS_ApplyUpdates, it reconnects and retries once after a communication or timeout
		/// error, redoing the cast and call from scratch.
		/// </summary>
		public int EjecutarSQL(Object pDataIN, out Object pDataOUT, out String pStError)
		{
			try
			{
				Object[] loc_DataIN = (Object[])pDataIN, loc_DataOut;
				int valor = com.EjecutarSQL(loc_DataIN, out loc_DataOut, out pStError);
				pDataOUT = loc_DataOut;
				return valor;
			}
			catch (System.ServiceModel.FaultException e)
			{
				throw new COMException(e.Message);
			}
			catch (System.ServiceModel.CommunicationException)
			{
				InicializaServer();
				Object[] loc_DataIN = (Object[])pDataIN, loc_DataOut;
				int valor = com.EjecutarSQL(loc_DataIN, out loc_DataOut, out pStError);
				pDataOUT = loc_DataOut;
				return valor;
			}
			catch (System.TimeoutException)
			{
				InicializaServer();
				Object[] loc_DataIN = (Object[])pDataIN, loc_DataOut;
				int valor = com.EjecutarSQL(loc_DataIN, out loc_DataOut, out pStError);
				pDataOUT = loc_DataOut;
				return valor;
			}
			catch (Exception e)
			{
				throw new COMException(e.GetType().FullName + "  " + e.Message);
			}
		}

		/// <summary>
		/// On a communication or timeout error it returns 0 with a boxed 0 as output and the
		/// exception message as the error text, where ProgramLogin returns 1 for the same case.
		/// </summary>
		public int Procesar(Object pDataIn, out Object pDataOut, out String pStError)
		{
			try
			{
				Object[] loc_pDataIn = (Object[])pDataIn;
				Object[] loc_DataOut;
				int valor = com.Procesar(loc_pDataIn, out loc_DataOut, out pStError);
				pDataOut = loc_DataOut;
				return valor;
			}
			catch (System.ServiceModel.FaultException e)
			{
				throw new COMException(e.Message);
			}
			catch (System.ServiceModel.CommunicationException e)
			{
				pDataOut = 0;
				pStError = e.Message;
				return 0;
			}
			catch (System.TimeoutException e)
			{
				pDataOut = 0;
				pStError = e.Message;
				return 0;
			}
			catch (Exception e)
			{
				throw new COMException(e.GetType().FullName + "  " + e.Message);
			}
		}

		/// <summary>
		/// Same reconnect-and-retry-once pattern as EjecutarSQL. Errors thrown by the retry leave
		/// the method unwrapped.
		/// </summary>
		public int Progreso(Object pDataIn, out Object pDataOut, out String pStError)
		{
			try
			{
				Object[] loc_pDataIn = (Object[])pDataIn, loc_DataOut;
				int valor = com.Progreso(loc_pDataIn, out loc_DataOut, out pStError);
				pDataOut = loc_DataOut;
				return valor;
			}
			catch (System.ServiceModel.FaultException e)
			{
				throw new COMException(e.Message);
			}
			catch (System.ServiceModel.CommunicationException)
			{
				InicializaServer();
				Object[] loc_pDataIn = (Object[])pDataIn, loc_DataOut;
				int valor = com.Progreso(loc_pDataIn, out loc_DataOut, out pStError);
				pDataOut = loc_DataOut;
				return valor;
			}
			catch (System.TimeoutException)
			{
				InicializaServer();
				Object[] loc_pDataIn = (Object[])pDataIn, loc_DataOut;
				int valor = com.Progreso(loc_pDataIn, out loc_DataOut, out pStError);
				pDataOut = loc_DataOut;
				return valor;
			}
			catch (Exception e)
			{
				throw new COMException(e.GetType().FullName + "  " + e.Message);
			}
		}

		/// <summary>
		/// The service may change the input array, so the updated array is copied back into the
		/// caller's ref pDataIn along with the output.
		/// </summary>
		public int CopyRecord_Svr(ref Object pDataIn, out Object pDataOut)
		{
			try
			{
				Object[] loc_pDataIn = (Object[])pDataIn;
				Object[] loc_DataOut;
				int valor = com.CopyRecord_Svr(ref loc_pDataIn, out loc_DataOut);
				pDataIn = loc_pDataIn;
				pDataOut = loc_DataOut;
				return valor;
			}
			catch (System.ServiceModel.FaultException e)
			{
				throw new COMException(e.Message);
			}
			catch (System.ServiceModel.CommunicationException e)
			{
				throw new COMException(e.GetType().FullName + "  " + Message);
			}
			catch (System.TimeoutException e)
			{
				throw new COMException(e.GetType().FullName + "  " + Message);
			}
			catch (Exception e)
			{
				throw new COMException(e.GetType().FullName + "  " + e.Message);
			}
		}

		#region IDisposable Members

		/// <summary>
		/// Calling Close on a faulted WCF channel throws, so a faulted channel is aborted and any
		/// other channel is closed. A null channel means Set_Appserver never ran.
		/// </summary>
		public void Dispose()
		{
			if (com == null)
				return;
			if (((System.ServiceModel.IClientChannel)com).State == System.ServiceModel.CommunicationState.Faulted)
			{
				((System.ServiceModel.IClientChannel)com).Abort();
			}
			else
			{
				((System.ServiceModel.IClientChannel)com).Close();
			}
		}
		#endregion
	}
}
