// The calling program's part: loads an invoice by its key, scans the invoices matching it, then checks a save.
// Usage: dotnet run --project example -- EMPRESA YYYY-MM-DD CABID MODE
using System;
using System.Globalization;
using GeneXus.Programs;

class Invoice : facturaelectronica_bc
{
	static void Main( string[] args )
	{
		Invoice bc = new Invoice();
		bc.LoadKey(new Object[] {long.Parse(args[0]), DateTime.ParseExact(args[1], "yyyy-MM-dd", CultureInfo.InvariantCulture), long.Parse(args[2])});
		Console.WriteLine($"LoadKey: mode {bc.GetMode()}, Errors() {bc.Errors()}");
		Console.WriteLine($"series {bc.A5FEIDDocSerie}, number {bc.A6FEIDDocNro}, issuer {bc.A15FEEMIRznSoc}, total {bc.A48FETOTMntTotal}");
		Console.WriteLine($"FEEMIGiroEmis '{bc.A17FEEMIGiroEmis}', null {bc.n17FEEMIGiroEmis}");
		Console.WriteLine($"PDF file name '{bc.A420FEPDF_Filename}', type '{bc.A420FEPDF_Filetype}'");
		bc.ScanKeyStart0173();
		Console.WriteLine("ScanKeyStart0173: " + (bc.RcdFound73 == 1 ? "found" : "not found"));
		bc.ScanKeyNext0173();
		Console.WriteLine("ScanKeyNext0173: " + (bc.RcdFound73 == 1 ? "found" : "not found"));
		bc.SetMode(args[3]);
		bc.Check();
		Console.WriteLine($"Check {args[3]}: mode {bc.GetMode()}, Errors() {bc.Errors()}");
	}
}
