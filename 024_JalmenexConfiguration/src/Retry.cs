/*
 * Runs an async operation up to retryCount times, pausing retryInterval between attempts, and
 * returns the first success or throws an AggregateException holding every failure.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Jalmenex.Configuration
{
	public static class Retry
	{
		public static async Task Do(Func<Task> action, TimeSpan retryInterval, int retryCount = 3)
		{
			await Do(async () => 
			{
				await action();
				return null as object;
			}, retryInterval, retryCount);

		}

		public static async Task<T> Do<T>(Func<Task<T>> action, TimeSpan retryInterval, int retryCount = 3)
		{
			var exceptions = new List<Exception>();

			int retry = 0;
			// With retryCount zero or below the loop never runs and an empty AggregateException is
			// thrown.
			while (retry < retryCount)
			{
				try
				{
					if (retry > 0)
					{
						await Task.Delay(retryInterval);
					}
					return await action();
				}
				catch (Exception ex)
				{
					exceptions.Add(ex);
				}
				retry++;
			}

			throw new AggregateException(exceptions);
		}
	}
}
