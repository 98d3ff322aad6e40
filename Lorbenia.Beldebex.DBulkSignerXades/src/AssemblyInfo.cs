using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;



// General Information about an assembly is controlled through the following 
// set of attributes. Change these attribute values to modify the information
// associated with an assembly.
[assembly: AssemblyTitle("DBulkSignerXades")]
[assembly: AssemblyDescription("Komponent na podpis XML dokumentov formátom XAdES")]
[assembly: AssemblyConfiguration("")]
[assembly: AssemblyCompany("LORBENIA, a.s.")]
[assembly: AssemblyProduct("dBulkSignerXades")]
[assembly: AssemblyCopyright("Copyright ©  2016-2018 Lorbenia, a.s.")]
[assembly: AssemblyTrademark("dBulkSignerXades")]
[assembly: AssemblyCulture("")]

// Setting ComVisible to false makes the types in this assembly not visible 
// to COM components.  If you need to access a type in this assembly from 
// COM, set the ComVisible attribute to true on that type.
[assembly: ComVisible(false)]

// The following GUID is for the ID of the typelib if this project is exposed to COM
[assembly: Guid("91bc0fa8-ccfc-4d9d-b9d9-bbc266311af3")]

// Version information for an assembly consists of the following four values:
//
//      Major Version
//      Minor Version 
//      Build Number
//      Revision
//
// You can specify all the values or you can default the Revision and Build Numbers 
// by using the '*' as shown below:
[assembly: AssemblyVersion("1.0.0.8")]
[assembly: AssemblyFileVersion("1.0.0.8")]
