/*
 * Groups event argument types that carry an int, a string, or two four-slot count arrays.
 */
using UnityEngine;

public class EventArgsDefine {
   public class IntArgs : System.EventArgs{
      public int intArgs;
   }

	public class GoodsArgs : System.EventArgs{
		public int[] holycount = new int[4];
		public int[] gemcount = new int[4];
	}
	
	public class StrArgs : System.EventArgs{
      public string strArgs;   
   }	
	
}
