/*
 * Formats a non-generic collection as a one-line string with its total count and at most ten
 * quoted items, adding an ellipsis when more exist.
 */
using System;
using System.Collections;

namespace GenesisShared
{
	public static class ICollectionExtension
	{
		private const int MaxCount = 10;

		public static String ToOutput(this ICollection collection)
		{
			int count = collection.Count;
			var output = String.Format("Total #: {0} [", count);

			int size = count <= MaxCount ? count : MaxCount;
			int index = 1;

			foreach (var item in collection) {
				if (index > 1) {
					output += ", ";
				}
				output += "\"" + item + "\"";

				// Stops after size items; for example, 12 items yield ten quoted entries followed
				// by ", ...".
				if (index >= size) {
					break;
				}

				index ++;
			}

			if (count > size) {
				output += ", ...";
			}

			output += "]";
			return output;
		}
	}
}
