// Stand-in for the GeneXus .NET runtime's interface of a business component: the calls that a program makes on it.
using System;

namespace GeneXus.Utils
{
	public interface IGxSilentTrn
	{
		void LoadKey( Object[] obj );
		void Check( );
		void SetMode( string lMode );
		string GetMode( );
		short Errors( );
	}
}
