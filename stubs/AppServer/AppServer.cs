// Stand-in for the application server, which can't be had here: it serves the IKNmAdmPrWCF
// contract over net.tcp so that KNmAdmPr's code runs. Each answer is computed from the request.
using System;
using System.Collections.Generic;
using System.Linq;
using System.ServiceModel;
using System.Threading;
using KNmAdmPrBD.ServiceReference;

namespace AppServer
{
	[ServiceBehavior(InstanceContextMode = InstanceContextMode.PerSession, IncludeExceptionDetailInFaults = true)]
	public class ServidorKNmAdmPr : IKNmAdmPrWCF
	{
		// Records of each provider, shared by all sessions.
		private static readonly Dictionary<string, List<object>> registros = new Dictionary<string, List<object>>();
		private string usuario = null;

		public static ServiceHost Abrir(string direccion)
		{
			ServiceHost host = new ServiceHost(typeof(ServidorKNmAdmPr));
			host.AddServiceEndpoint(typeof(IKNmAdmPrWCF), new NetTcpBinding(SecurityMode.None), direccion);
			host.Open();
			return host;
		}

		public static void Main(string[] args)
		{
			string direccion = (args.Length > 0) ? args[0] : "net.tcp://localhost:8523/KNmAdmPr";
			Abrir(direccion);
			Console.WriteLine("Servidor de aplicaciones en " + direccion);
			Thread.Sleep(Timeout.Infinite);
		}

		private void ValidarSesion()
		{
			if (usuario == null)
				throw new FaultException("Se requiere iniciar sesión");
		}

		private static List<object> Registros(string ProviderName)
		{
			List<object> lista;
			if (!registros.TryGetValue(ProviderName, out lista))
				lista = new List<object>();
			return lista;
		}

		public int ProgramLogin(object[] pDataIN, out object[] pDataOUT, out string pStError)
		{
			string loc_Usuario = (pDataIN != null && pDataIN.Length > 0) ? Convert.ToString(pDataIN[0]) : "";
			if (loc_Usuario == "")
			{
				pDataOUT = new object[0];
				pStError = "Usuario no indicado";
				return 1;
			}
			usuario = loc_Usuario;
			pDataOUT = new object[] { usuario };
			pStError = "";
			return 0;
		}

		public object AS_ApplyUpdates(string ProviderName, object Delta, int MaxErrors, out int ErrorCount, ref object OwnerData)
		{
			ValidarSesion();
			lock (registros)
			{
				if (!registros.ContainsKey(ProviderName))
					registros[ProviderName] = new List<object>();
				registros[ProviderName].Add(Delta);
			}
			ErrorCount = 0;
			return null;
		}

		public object AS_GetRecords(string ProviderName, int Count, out int RecsOut, int Options, string CommandText, ref object[] Params, ref object OwnerData)
		{
			ValidarSesion();
			lock (registros)
			{
				List<object> lista = Registros(ProviderName);
				List<object> leidos = (Count == -1) ? lista : lista.Take(Count).ToList();
				RecsOut = leidos.Count;
				return string.Join("\n", leidos);
			}
		}

		public object AS_DataRequest(string ProviderName, object[] Data)
		{
			ValidarSesion();
			return string.Join(",", Data);
		}

		public object AS_GetProviderNames()
		{
			ValidarSesion();
			lock (registros)
			{
				return string.Join("\n", registros.Keys);
			}
		}

		public object AS_GetParams(string ProviderName, ref object OwnerData)
		{
			ValidarSesion();
			lock (registros)
			{
				return Registros(ProviderName).Count;
			}
		}

		public object AS_RowRequest(string ProviderName, object Row, int RequestType, ref object OwnerData)
		{
			ValidarSesion();
			return Row;
		}

		public void AS_Execute(string ProviderName, string CommandText, ref object Params, ref object OwnerData)
		{
			ValidarSesion();
			if (string.IsNullOrEmpty(CommandText))
				throw new FaultException("CommandText vacío");
			OwnerData = CommandText;
		}

		public int Generic(object[] pDataIN, out object[] pDataOUT)
		{
			ValidarSesion();
			pDataOUT = pDataIN;
			return pDataIN.Length;
		}

		public DateTime BuscarFechaServidor()
		{
			ValidarSesion();
			return DateTime.Now;
		}

		public void ActualizarSalidas(string pStCodProg)
		{
			ValidarSesion();
			Console.WriteLine("ActualizarSalidas: " + pStCodProg);
		}

		public void BuscarPathProgramaArreglo(object[] pArrPrograma, string pStParams, string pStTipUsua, string pStCodUsua, out object[] pDataOUT)
		{
			ValidarSesion();
			pDataOUT = pArrPrograma;
		}

		public int GenerarRMT(object[] pDataIN)
		{
			ValidarSesion();
			return pDataIN.Length;
		}

		public void AsignaEmpresa(object[] pDataIN)
		{
			ValidarSesion();
			Console.WriteLine("AsignaEmpresa: " + string.Join(",", pDataIN));
		}

		public int EjecutarSQL(object[] pDataIN, out object[] pDataOUT, out string pStError)
		{
			ValidarSesion();
			pDataOUT = pDataIN;
			pStError = "";
			return pDataIN.Length;
		}

		public int Procesar(object[] pDataIn, out object[] pDataOut, out string pStError)
		{
			return EjecutarSQL(pDataIn, out pDataOut, out pStError);
		}

		public int Progreso(object[] pDataIn, out object[] pDataOut, out string pStError)
		{
			return EjecutarSQL(pDataIn, out pDataOut, out pStError);
		}

		public int CopyRecord_Svr(ref object[] pDataIn, out object[] pDataOut)
		{
			return Generic(pDataIn, out pDataOut);
		}
	}
}
