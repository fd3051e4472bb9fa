/*
 * Tests an invoice business component against a new SQLite file per test, built from the schema
 * script plus two invoice rows under company 1 and one entry date. Open makes the file and returns
 * a fresh component, and each test then drives LoadKey, the key scan, or SetMode with Check,
 * asserting on mode, error count and the copied fields.
 */
using System;
using System.IO;
using GeneXus.Programs;
using Microsoft.Data.Sqlite;
using Xunit;

// Derives from the component only so that the tests nested in it can read its protected state. They run in one class,
// one at a time, since each points the database setting at its own file.
public class Invoice : facturaelectronica_bc
{
	/// <summary>
	/// Matches the FEFechaAlta of both inserted rows, so only FECabId tells them apart.
	/// </summary>
	static readonly DateTime Alta = new DateTime(2026, 1, 5);
	/// <summary>
	/// First fills every column the tests read, as the fully stored case with cab id 1.
	/// </summary>
	const string First = "INSERT INTO FacturaElectronica (EmpresaId, FEFechaAlta, FECabId, FEIDDocSerie, FEIDDocNro, FEEMIRznSoc, FEEMIGiroEmis, "
		+ "FETOTMntTotal, FEIDDocFchEmis, FEFacturaEnUso, FEQRImageName, FEQRImageType, FEPDFName, FEPDFType) "
		+ "VALUES (1, '2026-01-05', 1, 'A', 1001, 'Comercial Sur SA', 'Repuestos', 1220.50, '2026-01-04', 1, 'qr1001', 'png', 'factura1001', 'pdf');";
	/// <summary>
	/// Second leaves most columns out and sets FEEMIGiroEmis to NULL, giving the empty-value and
	/// null-flag cases; cab id 3 is in neither row and serves as the key that is not stored.
	/// </summary>
	const string Second = "INSERT INTO FacturaElectronica (EmpresaId, FEFechaAlta, FECabId, FEIDDocSerie, FEIDDocNro, FEEMIGiroEmis) "
		+ "VALUES (1, '2026-01-05', 2, 'B', 1002, NULL);";

	static Invoice Open( )
	{
		// A GUID name keeps each test's rows apart from every other test's.
		string file = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".db");
		using ( SqliteConnection connection = new SqliteConnection("Data Source=" + file) )
		{
			connection.Open();
			SqliteCommand command = connection.CreateCommand();
			// The script is read relative to the working directory, and it runs before the inserts
			// in one batch so the table exists first.
			command.CommandText = File.ReadAllText("facturaelectronica.sql") + First + Second;
			command.ExecuteNonQuery();
		}
		// The component is constructed only after this setting points at the new file.
		Environment.SetEnvironmentVariable("FACTURAELECTRONICA_DB", file);
		return new Invoice();
	}

	/// <summary>
	/// Sets the key fields without LoadKey, so scan tests start from the key alone.
	/// </summary>
	void Key( long cabId )
	{
		A1EmpresaId = 1;
		A2FEFechaAlta = Alta;
		A3FECabId = cabId;
	}

	public class Tests
	{
		[Fact]
		public void LoadKey_loads_a_stored_invoice()
		{
			Invoice bc = Open();
			bc.LoadKey(new Object[] {1, Alta, 2});
			Assert.Equal(("UPD", (short)0, "B"), (bc.GetMode(), bc.Errors(), bc.A5FEIDDocSerie));
		}

		[Fact]
		public void LoadKey_copies_values_null_flags_and_derived_file_fields()
		{
			Invoice bc = Open();
			bc.LoadKey(new Object[] {1, Alta, 1});
			Assert.Equal(("A", 1001L, "Comercial Sur SA", "Repuestos", 1220.50m, new DateTime(2026, 1, 4), true),
				(bc.A5FEIDDocSerie, bc.A6FEIDDocNro, bc.A15FEEMIRznSoc, bc.A17FEEMIGiroEmis, bc.A48FETOTMntTotal, bc.A7FEIDDocFchEmis, bc.A513FEFacturaEnUso));
			// FEEMINomComercial is not in First, so its null flag is set while FEEMIGiroEmis's is
			// not.
			Assert.Equal((false, true), (bc.n17FEEMIGiroEmis, bc.n16FEEMINomComercial));
			Assert.Equal(("png", "qr1001", "pdf", "factura1001"), (bc.A314FEQRImage_Filetype, bc.A314FEQRImage_Filename, bc.A420FEPDF_Filetype, bc.A420FEPDF_Filename));
			bc.LoadKey(new Object[] {1, Alta, 2});
			// A NULL column reads as an empty string with its null flag true.
			Assert.Equal(("B", 1002L, "", true, ""), (bc.A5FEIDDocSerie, bc.A6FEIDDocNro, bc.A17FEEMIGiroEmis, bc.n17FEEMIGiroEmis, bc.A420FEPDF_Filename));
		}

		[Fact]
		public void LoadKey_of_a_key_not_stored_after_a_stored_one_empties_the_non_key_fields()
		{
			Invoice bc = Open();
			bc.LoadKey(new Object[] {1, Alta, 1});
			bc.LoadKey(new Object[] {1, Alta, 3});
			Assert.Equal(("INS", (short)1), (bc.GetMode(), bc.Errors()));
			// Values left from cab id 1 fall back to defaults, while the key keeps 3.
			Assert.Equal((3L, "", 0L, 0m, DateTime.MinValue, false, "", false), (bc.A3FECabId, bc.A5FEIDDocSerie, bc.A6FEIDDocNro,
				bc.A48FETOTMntTotal, bc.A7FEIDDocFchEmis, bc.A513FEFacturaEnUso, bc.A420FEPDF_Filename, bc.n16FEEMINomComercial));
		}

		[Fact]
		public void ScanKey_finds_the_stored_invoice_then_no_more()
		{
			Invoice bc = Open();
			bc.Key(1);
			bc.ScanKeyStart0173();
			Assert.Equal((1, "png", "qr1001"), (bc.RcdFound73, bc.A314FEQRImage_Filetype, bc.A314FEQRImage_Filename));
			bc.ScanKeyNext0173();
			Assert.Equal(0, bc.RcdFound73);
		}

		[Fact]
		public void ScanKey_copies_the_row_with_its_null_flags_and_keeps_it_past_the_last()
		{
			Invoice bc = Open();
			bc.Key(2);
			bc.ScanKeyStart0173();
			Assert.Equal(("B", 1002L, "", true, false), (bc.A5FEIDDocSerie, bc.A6FEIDDocNro, bc.A17FEEMIGiroEmis, bc.n17FEEMIGiroEmis, bc.n6FEIDDocNro));
			bc.ScanKeyNext0173();
			// Past the last row RcdFound73 drops to 0 but the copied fields stay.
			Assert.Equal(("B", 1002L, true), (bc.A5FEIDDocSerie, bc.A6FEIDDocNro, bc.n17FEEMIGiroEmis));
		}

		[Fact]
		public void ScanKeyStart_on_a_key_not_stored_leaves_every_field()
		{
			Invoice bc = Open();
			bc.LoadKey(new Object[] {1, Alta, 1});
			bc.Key(3);
			bc.ScanKeyStart0173();
			// The failed scan changes nothing, so cab id 1's values remain beside key 3.
			Assert.Equal((0, 3L, "A", "Repuestos", false, "factura1001"), (bc.RcdFound73, bc.A3FECabId, bc.A5FEIDDocSerie, bc.A17FEEMIGiroEmis, bc.n17FEEMIGiroEmis, bc.A420FEPDF_Filename));
		}

		[Fact]
		public void Check_passes_an_update_of_a_stored_invoice()
		{
			Invoice bc = Open();
			bc.LoadKey(new Object[] {1, Alta, 1});
			bc.SetMode("UPD");
			bc.Check();
			Assert.Equal(("UPD", (short)0), (bc.GetMode(), bc.Errors()));
		}

		/// <summary>
		/// A stored key (1) fails INS and passes DLT; a key not stored (3) passes INS and fails UPD
		/// and DLT; the mode stays as set.
		/// </summary>
		[Theory]
		[InlineData(1, "INS", 1)]
		[InlineData(1, "DLT", 0)]
		[InlineData(3, "INS", 0)]
		[InlineData(3, "UPD", 1)]
		[InlineData(3, "DLT", 1)]
		public void Check_decides_by_the_mode_and_whether_the_key_is_stored( long cabId, string mode, short errors )
		{
			Invoice bc = Open();
			bc.LoadKey(new Object[] {1, Alta, cabId});
			bc.SetMode(mode);
			bc.Check();
			Assert.Equal((mode, errors), (bc.GetMode(), bc.Errors()));
		}
	}
}
