/*
 * Swaps, and randomly reorders in place, the elements of a non-generic ArrayList.
 */
using System;
using System.Collections;

namespace CBehaviour
{
	public static class CListBehaviour
	{
		public static void SwapElement(System.Collections.ArrayList list, int i, int j)
		{
			object temp = list[ i ];
			list[ i ] = list[ j ];
			list[ j ] = temp;
		}

		public static void ResetArrayList(System.Collections.ArrayList list, int oriIndex, int endIndex)
		{
			Random random = new Random();
			for (int i = oriIndex; i <= endIndex; i++)
			{
				// Next excludes its upper bound, so with oriIndex 2 and endIndex 5 the partner
				// index is 2, 3 or 4.
				int rondom_num = random.Next(oriIndex, endIndex);
				SwapElement(list, i, rondom_num);
			}
		}
	}
}
