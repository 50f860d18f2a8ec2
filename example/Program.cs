// Plays the COM caller's part: creates KNmAdmPr, connects, logs in, writes and reads records.
using System;
using KNmAdmPrBD;

namespace Example
{
	public static class Program
	{
		public static int Main(string[] args)
		{
			// Without a third argument the user stays empty, and the server refuses that login
			// with return value 1.
			string servidor = (args.Length > 0) ? args[0] : "localhost:8523";
			string servicio = (args.Length > 1) ? args[1] : "KNmAdmPr";
			string usuario = (args.Length > 2) ? args[2] : "";

			KNmAdmPr kactus = new KNmAdmPr();
			kactus.Set_Appserver(servidor, servicio);
			Object datosSalida;
			String error;
			// ProgramLogin must come first, because every later call fails on the server without a
			// logged-in user.
			if (kactus.ProgramLogin(new Object[] { usuario }, out datosSalida, out error) == 1)
			{
				Console.WriteLine("Ingreso rechazado: " + error);
				kactus.Dispose();
				return 1;
			}

			Object ownerData = null;
			int errores, recsOut;
			kactus.AS_ApplyUpdates("Empleados", "1;Ana", 0, out errores, ref ownerData);
			kactus.AS_ApplyUpdates("Empleados", "2;Luis", 0, out errores, ref ownerData);
			// After the call this variable holds an empty string instead of DBNull.Value.
			Object parametros = DBNull.Value;
			Object registros = kactus.AS_GetRecords("Empleados", -1, out recsOut, 0, "", ref parametros, ref ownerData);
			Console.WriteLine("Registros (" + recsOut + "):\n" + registros);
			Console.WriteLine("Proveedores:\n" + kactus.AS_GetProviderNames());
			Console.WriteLine("Fecha del servidor: " + kactus.BuscarFechaServidor());
			// Closes the channel. Any call made afterwards throws COMException.
			kactus.Dispose();
			return 0;
		}
	}
}
