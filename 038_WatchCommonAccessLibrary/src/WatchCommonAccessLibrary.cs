using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Controls;

namespace WatchCommonAccessLibrary {
	/// <summary>
	/// Plain IValue wrapper that keeps whatever object it is given, null included, with no
	/// conversion or validation.
	/// </summary>
	public class SimpleValue : IValue {
		public SimpleValue(object value) {
			ModelValue = value;
		}

		public object ModelValue { get; set; }
	}

	/// <summary>
	/// The key of SelectedValue is expected to be one of the keys in Enumerations; nothing here
	/// enforces that.
	/// </summary>
	public interface IEnumeration {
		/// <summary>
		/// Dictionary of all valid enumerations
		/// </summary>
		Dictionary<int, string> Enumerations { get; }

		/// <summary>
		/// The currently selected value
		/// </summary>
		KeyValuePair<int, string> SelectedValue { get; set; }
	}

	/// <summary>
	/// ModelValue is untyped, so the Communication implementation and the DataTemplate must agree
	/// on the runtime type stored in it.
	/// </summary>
	public interface IValue {
		/// <summary>
		/// Underlying model this value represents
		/// </summary>
		object ModelValue { get; set; }
	}

	/// <summary>
	/// Interface to a Watch used to track some State
	/// </summary>
	public interface IWatch {
		/// <summary>
		/// View used for this specific watch
		/// </summary>
		ContentControl WatchView { get; }

		/// <summary>
		/// The Currently Tracked IWatchables
		/// </summary>
		IEnumerable<IWatchable> CurrentWatchables { get; }

		/// <summary>
		/// Add IWatchable to the Watch List
		/// </summary>
		/// <param name="watchable">IWatchable to be tracked</param>
		void AddWatchable(IWatchable watchable);

		/// <summary>
		/// Add a group of IWatchables to the Watch List
		/// </summary>
		/// <param name="watchables">IWatchables to be tracked</param>
		void AddRangeWatchables(IEnumerable<IWatchable> watchables);

		/// <summary>
		/// Remove an IWatchable from the tracking List
		/// </summary>
		/// <param name="id">ID of the IWatchable to remove from the tracking List</param>
		void RemoveWatchable(Guid id);

		/// <summary>
		/// Remove a group of IWatchable from the tracking List
		/// </summary>
		/// <param name="ids">Id's of the Watchables to remove from the tracking list</param>
		void RemoveRangeWatchables(IEnumerable<Guid> ids);

		/// <summary>
		/// Removes all IWatchable from the tracking list
		/// </summary>
		void Clear();

		/// <summary>
		/// Starts Watching the currently tracked IWatchables
		/// </summary>
		void StartWatch();

		/// <summary>
		/// Pauses the Watch
		/// </summary>
		void PauseWatch();
	}

	/// <summary>
	/// Interface to a WatchModule
	/// </summary>
	public interface IWatchModule {
		/// <summary>
		/// Each call is expected to return a separate IWatch with its own tracked list, so watches
		/// can start and pause independently.
		/// </summary>
		IWatch CreateNewWatch();
	}

	/// <summary>
	/// Raises PropertyChanged so a bound WatchView refreshes when Value or ErrorMessage changes
	/// after a Read.
	/// </summary>
	public interface IWatchable : INotifyPropertyChanged {
		/// <summary>
		/// Simple Name of the IWatchable
		/// </summary>
		string Name { get; }

		/// <summary>
		/// Full Name of the IWatchable
		/// </summary>
		string FullName { get; }

		/// <summary>
		/// Unlike Name and FullName, Source has no stated meaning here; implementations decide what
		/// it holds.
		/// </summary>
		string Source { get; }

		/// <summary>
		/// The underlying value represented by the IWatchable
		/// </summary>
		IValue Value { get; set; }

		/// <summary>
		/// Can this value be read?
		/// </summary>
		bool CanRead { get; }

		/// <summary>
		/// Can this value be written back to
		/// </summary>
		bool CanWrite { get; }

		/// <summary>
		/// Data Template used to display values in a GUI
		/// </summary>
		string DataTemplate { get; }

		/// <summary>
		/// ID of the IWatchable
		/// Used to identify (among other things) matching IWatchables for different Watches!
		/// </summary>
		Guid Id { get; }

		/// <summary>
		/// Used to Read / Write from values from a Target
		/// </summary>
		IWatchableCommunication Communication { get; }

		/// <summary>
		/// Error Message
		/// Used to indicate an error with the value if needs be.
		/// </summary>
		string ErrorMessage { get; set; }
	}

	/// <summary>
	/// Implementations are compared through IEquatable, so watchables sharing an equal
	/// communication object can be grouped and read or written in one batch.
	/// </summary>
	public interface IWatchableCommunication : IEquatable<IWatchableCommunication> {
		/// <summary>
		/// Will update the values of all the watchables
		/// </summary>
		void Read(IEnumerable<IWatchable> watchables);

		/// <summary>
		/// Will write the IWatchable's values back to the target
		/// </summary>
		void Write(IEnumerable<IWatchable> watchables);
	}
}
