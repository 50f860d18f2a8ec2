/*
 * Runs KNmAdmPr against an in-process ServidorKNmAdmPr on port 8524 and checks what each call
 * returns, how server faults surface as COMException messages, and how DBNull and null are
 * converted. xUnit builds a new instance of this class for each test, so each test opens its own
 * host through the field initializer and closes it in Dispose. The record store behind the server
 * is static and outlives every host, so providers written by one test stay visible to later ones.
 * For that reason a provider whose records are counted is written by only one test.
 */
using System;
using System.IO;
using System.Runtime.InteropServices;
using System.ServiceModel;
using AppServer;
using KNmAdmPrBD;
using Xunit;

namespace KNmAdmPrBD.Tests
{
	// All tests share one port, so they stay in this class and run one at a time.
	public class KNmAdmPrTests : IDisposable
	{
		/// <summary>
		/// The port differs from the example's default 8523, so the tests can run while the
		/// example's server is up.
		/// </summary>
		private const string Direccion = "net.tcp://localhost:8524/KNmAdmPr";
		private const string Inactividad = "El tiempo de inactividad ha sido superado, por favor ingrese nuevamente";
		/// <summary>
		/// Runs once per test instance, giving each test a freshly opened host.
		/// </summary>
		private ServiceHost host = ServidorKNmAdmPr.Abrir(Direccion);

		public void Dispose()
		{
			host.Close();
		}

		/// <summary>
		/// The login result is ignored, so Conectar("") returns a client whose login was refused.
		/// </summary>
		private static KNmAdmPr Conectar(string usuario = "ana")
		{
			KNmAdmPr kactus = new KNmAdmPr();
			kactus.Set_Appserver("localhost:8524", "KNmAdmPr");
			Object datosSalida;
			String error;
			kactus.ProgramLogin(new Object[] { usuario }, out datosSalida, out error);
			return kactus;
		}

		[Fact]
		public void ConectaEIngresa()
		{
			KNmAdmPr kactus = new KNmAdmPr();
			kactus.Set_Appserver("localhost:8524", "KNmAdmPr");
			Object datosSalida;
			String error;
			Assert.Equal(0, kactus.ProgramLogin(new Object[] { "ana" }, out datosSalida, out error));
			Assert.Equal(new Object[] { "ana" }, datosSalida);
			Assert.Equal("", error);
		}

		[Fact]
		public void GuardaYLeeRegistros()
		{
			KNmAdmPr kactus = Conectar();
			Object ownerData = null, parametros = new Object[] { "p" };
			int errores, recsOut;
			// Exact counts below hold only while no other test writes to "Cargos".
			kactus.AS_ApplyUpdates("Cargos", "1;Gerente", 0, out errores, ref ownerData);
			kactus.AS_ApplyUpdates("Cargos", "2;Analista", 0, out errores, ref ownerData);
			Assert.Equal(0, errores);
			// With Count 1 the server takes only the first record, so recsOut is 1. With -1 it
			// joins every record with "\n".
			Assert.Equal("1;Gerente", kactus.AS_GetRecords("Cargos", 1, out recsOut, 0, null, ref parametros, ref ownerData));
			Assert.Equal(1, recsOut);
			Assert.Equal("1;Gerente\n2;Analista", kactus.AS_GetRecords("Cargos", -1, out recsOut, 0, "", ref parametros, ref ownerData));
			Assert.Equal(2, recsOut);
			// AS_GetParams gives the provider's record count, here 2.
			Assert.Equal(2, kactus.AS_GetParams("Cargos", ref ownerData));
			Assert.Contains("Cargos", ((string)kactus.AS_GetProviderNames()).Split('\n'));
		}

		[Fact]
		public void PideDatosYFilas()
		{
			KNmAdmPr kactus = Conectar();
			Object ownerData = null;
			// The server joins the array with ",", so { "a", 7 } becomes "a,7".
			Assert.Equal("a,7", kactus.AS_DataRequest("Cargos", new Object[] { "a", 7 }));
			Assert.Equal("fila", kactus.AS_RowRequest("Cargos", "fila", 1, ref ownerData));
		}

		[Fact]
		public void EjecutaComando()
		{
			KNmAdmPr kactus = Conectar();
			Object parametros = null, ownerData = null;
			// The server copies CommandText into OwnerData, which comes back through the ref
			// argument.
			kactus.AS_Execute("Cargos", "DELETE FROM CARGOS", ref parametros, ref ownerData);
			Assert.Equal("DELETE FROM CARGOS", ownerData);
		}

		[Fact]
		public void EnviaYRecibeArreglos()
		{
			KNmAdmPr kactus = Conectar();
			Object datos = new Object[] { "x", 2 }, salida;
			String error;
			Assert.Equal(2, kactus.Generic(datos, out salida));
			Assert.Equal(datos, salida);
			kactus.BuscarPathProgramaArreglo(datos, "", "A", "ana", out salida);
			Assert.Equal(datos, salida);
			Assert.Equal(2, kactus.GenerarRMT(datos));
			Assert.Equal(2, kactus.EjecutarSQL(datos, out salida, out error));
			Assert.Equal(datos, salida);
			Assert.Equal(2, kactus.Procesar(datos, out salida, out error));
			Assert.Equal(datos, salida);
			Assert.Equal(2, kactus.Progreso(datos, out salida, out error));
			Assert.Equal(datos, salida);
			Assert.Equal("", error);
			Assert.Equal(2, kactus.CopyRecord_Svr(ref datos, out salida));
			Assert.Equal(datos, salida);
		}

		[Fact]
		public void FechaSalidasYEmpresa()
		{
			KNmAdmPr kactus = Conectar();
			Assert.InRange(kactus.BuscarFechaServidor(), DateTime.Now.AddMinutes(-1), DateTime.Now.AddMinutes(1));
			// The server runs in this process and writes to the console. Console.Out is captured
			// here and restored in finally so later tests keep the real console.
			TextWriter consola = Console.Out;
			StringWriter escrito = new StringWriter();
			Console.SetOut(escrito);
			try
			{
				kactus.ActualizarSalidas("NM001");
				kactus.AsignaEmpresa(new Object[] { "E01" });
			}
			finally
			{
				Console.SetOut(consola);
			}
			Assert.Contains("NM001", escrito.ToString());
			Assert.Contains("E01", escrito.ToString());
		}

		[Fact]
		public void DisposeCierraElCanal()
		{
			// Disposing a client that never connected must not throw.
			new KNmAdmPr().Dispose();
			KNmAdmPr kactus = Conectar();
			kactus.Dispose();
			Object salida;
			Assert.Throws<COMException>(() => kactus.Generic(new Object[] { "x" }, out salida));
		}

		[Fact]
		public void ReconectaUnaVezTrasPerderLaConexion()
		{
			KNmAdmPr registros = Conectar(), cambios = Conectar(), sql = Conectar(), progreso = Conectar();
			KNmAdmPr generico = Conectar(), ejecutar = Conectar(), datos = Conectar(), rechazado = Conectar("");
			// Reopening the host drops every session. The new per-session server instances start
			// with no user, so each client's next call fails on the server.
			host.Close();
			host = ServidorKNmAdmPr.Abrir(Direccion);

			// Under Mono the dropped session arrives as a TimeoutException: the calls that retry on
			// it log in again on a new channel, the others raise the inactivity message.
			Object ownerData = null, parametros = DBNull.Value, salida;
			int recsOut, errores;
			String error;
			// The server returns null, which the client hands back as DBNull.Value. The call
			// succeeds because this client logs in again on a new channel.
			Assert.Equal(DBNull.Value, cambios.AS_ApplyUpdates("Turnos", "T1", 0, out errores, ref ownerData));
			// "T1" is read back because the static store kept it across the host restart.
			Assert.Equal("T1", registros.AS_GetRecords("Turnos", -1, out recsOut, 0, "", ref parametros, ref ownerData));
			Assert.Equal(1, sql.EjecutarSQL(new Object[] { "q" }, out salida, out error));
			Assert.Equal(1, progreso.Progreso(new Object[] { "p" }, out salida, out error));
			// Succeeds without a retry, because Progreso already reconnected this client.
			Assert.Equal(1, progreso.Generic(new Object[] { "g" }, out salida));

			COMException excepcion = Assert.Throws<COMException>(() => generico.Generic(new Object[] { "g" }, out salida));
			// The message is the exception type's full name followed by the inactivity text.
			Assert.Equal("System.TimeoutException" + Inactividad, excepcion.Message);
			Assert.Throws<COMException>(() => ejecutar.AS_Execute("Turnos", "X", ref parametros, ref ownerData));
			excepcion = Assert.Throws<COMException>(() => datos.AS_DataRequest("Turnos", new Object[] { "d" }));
			Assert.Equal("System.TimeoutException" + Inactividad, excepcion.Message);

			// A login refused again on reconnect becomes the COM error.
			excepcion = Assert.Throws<COMException>(() => rechazado.EjecutarSQL(new Object[] { "q" }, out salida, out error));
			Assert.Equal("Usuario no indicado", excepcion.Message);
		}

		[Fact]
		public void ErroresDelServidor()
		{
			KNmAdmPr kactus = new KNmAdmPr();
			kactus.Set_Appserver("localhost:8524", "KNmAdmPr");
			Object salida, parametros = null, ownerData = null;
			String error;
			Assert.Equal(1, kactus.ProgramLogin(new Object[] { "" }, out salida, out error));
			Assert.Equal("Usuario no indicado", error);
			// After a refused login the server faults with "Se requiere iniciar sesión", which
			// reaches the caller as the COMException message.
			COMException excepcion = Assert.Throws<COMException>(() => kactus.Generic(new Object[] { "x" }, out salida));
			Assert.Equal("Se requiere iniciar sesión", excepcion.Message);

			kactus = Conectar();
			excepcion = Assert.Throws<COMException>(() => kactus.AS_Execute("Cargos", "", ref parametros, ref ownerData));
			Assert.Equal("CommandText vacío", excepcion.Message);
		}

		[Fact]
		public void ConvierteDBNullYNull()
		{
			KNmAdmPr kactus = Conectar();
			Object ownerData = null, parametros = DBNull.Value, salida;
			int recsOut, errores;
			kactus.AS_GetRecords("Vacio", -1, out recsOut, 0, null, ref parametros, ref ownerData);
			// A DBNull.Value Params comes back from the call as an empty string.
			Assert.Equal("", parametros);
			Assert.Equal("", kactus.AS_DataRequest("Vacio", DBNull.Value));
			// DBNull.Value is sent as the one-element array { "" }, which Generic counts as 1 and
			// echoes back. For the same reason AS_DataRequest above joins it to "".
			Assert.Equal(1, kactus.Generic(DBNull.Value, out salida));
			Assert.Equal(new Object[] { "" }, salida);
			Assert.Equal(DBNull.Value, kactus.AS_ApplyUpdates("Vacio", "r", 0, out errores, ref ownerData));
		}
	}
}
