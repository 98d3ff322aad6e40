/*
 * Converts each boxed double argument to Int32 in place, throwing when rounding alters it, e.g.
 * 3.0 becomes 3 but 2.5 throws; null arrays return null.
 */
using System;

namespace Lorbenia.Beldebex.DBridge2Net.DSigXades.Invokers
{
    class Tools
    {
	    public static object[] CastArguments(object[] args)
	    {
		    if (args == null) {
			    return null;
		    }
		    for (int i = 0; i < args.Length; ++i)
		    {
			    if (args[i] is Double)
			    {
				    object tmp = args[i];
				    args[i] = Convert.ToInt32(args[i]);
				    if ((double)tmp != (int)args[i]) {
					    throw new System.Exception("Unable to cast double to integer. (args[" + i + "]=" + tmp + ")");
				    }
			    }
		    }
		    return args;

	    }        
    } 
}
