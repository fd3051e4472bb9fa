// Stand-in for the GeneXus .NET runtime's data-store provider: numbered cursors that a component runs and reads.
using System;

namespace GeneXus.Data.NTier
{
	public interface IDataStoreProvider
	{
		void execute( int cursor, Object[] parms );
		short getStatus( int cursor );
		void readNext( int cursor );
		void close( int cursor );
	}
}
