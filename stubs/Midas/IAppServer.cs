// Stand-in for the interop of the MIDAS type library's IAppServer interface, which no registry
// serves: only the members that KNmAdmPr implements, in its signatures.
using System;

namespace Midas
{
	public interface IAppServer
	{
		Object AS_ApplyUpdates(string ProviderName, Object Delta, int MaxErrors, out int ErrorCount, ref object OwnerData);
		Object AS_GetRecords(string ProviderName, int Count, out int RecsOut, int Options, String CommandText, ref Object Params, ref Object OwnerData);
		Object AS_DataRequest(string ProviderName, Object Data);
		Object AS_GetProviderNames();
		Object AS_GetParams(string ProviderName, ref Object OwnerData);
		Object AS_RowRequest(string ProviderName, Object Row, int RequestType, ref Object OwnerData);
		void AS_Execute(string ProviderName, string CommandText, ref Object Params, ref Object OwnerData);
	}
}
