/*
 * Merges a chunk response into a running composite response, in place. AppendResponse folds in
 * export results, import results and validation errors, each through its own helper. When the
 * chunk side is null the composite is left as it was, and when the composite side is null it takes
 * the chunk's value. Array contents are concatenated composite-first by CombineArrays.
 * CombineElements does that for each public readable and writable array property of a nested
 * export object, found by reflection.
 */
using System;
using System.Linq;
using System.Reflection;

namespace Melvivex.Shadow.Dynamics.Contracts
{
	public static class ResponseExtensionMethods
	{
		public static void AppendResponse(this response compositeResponse, response chunkResponse)
		{
			AppendExportResults(compositeResponse, chunkResponse);
			AppendImportResults(compositeResponse, chunkResponse);
			AppendValidationErrors(compositeResponse, chunkResponse);
		}

		private static void AppendExportResults(response compositeResponse, response chunkResponse)
		{
			if (chunkResponse.exportResults == null)
			{
				return;
			}
			if (compositeResponse.exportResults == null)
			{
				compositeResponse.exportResults = chunkResponse.exportResults;
				return;
			}
			// CombineElements writes the merged arrays into the composite's object and returns it,
			// or returns the chunk's object when the composite's is null, so this assignment keeps
			// whichever survived.
			compositeResponse.exportResults.invoicesFromVendors = CombineElements(compositeResponse.exportResults.invoicesFromVendors, chunkResponse.exportResults.invoicesFromVendors);
			compositeResponse.exportResults.paymentsFromCustomers = CombineElements(compositeResponse.exportResults.paymentsFromCustomers, chunkResponse.exportResults.paymentsFromCustomers);
			compositeResponse.exportResults.vendorPayments = CombineElements(compositeResponse.exportResults.vendorPayments, chunkResponse.exportResults.vendorPayments);
			compositeResponse.exportResults.melvivexExpressRequests = (CombineArrays(typeof(responseExportResultsMelvivexExpressRequest), compositeResponse.exportResults.melvivexExpressRequests, chunkResponse.exportResults.melvivexExpressRequests) as responseExportResultsMelvivexExpressRequest[]);
		}


		private static void AppendImportResults(response compositeResponse, response chunkResponse)
		{
			// Example: composite [{A: r1}] plus chunk [{A: r2}, {B: r3}] concatenate to three
			// entries, then grouping gives A: [r1, r2] and B: [r3], in first-seen type order.
			compositeResponse.importResults = (CombineArrays(typeof(responseRecords), compositeResponse.importResults, chunkResponse.importResults) as responseRecords[]);
			// Null only when neither side had import results.
			if (compositeResponse.importResults == null)
			{
				return;
			}
			// Group records of the same type.
			compositeResponse.importResults = compositeResponse.importResults.GroupBy(x => x.type).Select(g => new responseRecords { type = g.Key, record = g.SelectMany(r => r.record).ToArray() }).ToArray();
		}

		private static void AppendValidationErrors(response compositeResponse, response chunkResponse)
		{
			compositeResponse.validationErrors = (CombineArrays(typeof(responseValidationError), compositeResponse.validationErrors, chunkResponse.validationErrors) as responseValidationError[]);
		}

		/// <summary>
		/// Only array properties are merged, so non-array values of right are not carried over into
		/// left.
		/// </summary>
		private static T CombineElements<T>(T left, T right)
		{
			if (left == null)
			{
				return right;
			}
			if (right == null)
			{
				return left;
			}
			foreach (var prop in typeof(T).GetProperties(BindingFlags.Instance | BindingFlags.Public))
			{
				if (!prop.PropertyType.IsArray || !prop.CanWrite || !prop.CanRead)
				{
					continue;
				}
				var getter = prop.GetGetMethod(false);
				var setter = prop.GetSetMethod(false);
				if (getter != null && setter != null)
				{
					var l = prop.GetValue(left, null);
					var r = prop.GetValue(right, null);
					var result = CombineArrays(prop.PropertyType.GetElementType(), l, r);
					prop.SetValue(left, result, null);
				}
			}
			return left;
		}

		/// <summary>
		/// Returns an input unchanged when the other is null. Otherwise, with lengths 2 and 3, it
		/// builds a new array of 5 and copies right in from index 2.
		/// </summary>
		private static object CombineArrays(Type elementType, object left, object right)
		{
			if (left == null)
			{
				return right;
			}
			if (right == null)
			{
				return left;
			}
			var lcount = ((Array)left).Length;
			var rcount = ((Array)right).Length;
			var result = Array.CreateInstance(elementType, lcount + rcount);

			Array.Copy((Array)left, result, lcount);
			Array.Copy((Array)right, 0, result, lcount, rcount);
			return result;
		}
	}
}
