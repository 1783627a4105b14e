/*
 * Describes the automatic sync jobs as serializable settings. The base class carries four data
 * members, and the constructor takes only IsEnabled. Each of the five subclasses fixes Name to a
 * resource string, ControllerName to one AutoSyncType and AutoSyncPriority to a constant, so
 * IsEnabled is the only per-instance choice. All subclasses use the base contract name, so every
 * setting is written as AutoSyncSetting.
 */
using System.Runtime.Serialization;
using Melvivex.Shadow.Client.Integration.Workflow;
using Melvivex.Shadow.Domain.Sync.Properties;

namespace Melvivex.Shadow.Domain.Sync.AutoSyncSettings
{
	[DataContract]
	public class AutoSyncSetting
	{
		/// <summary>
		/// There is no parameterless constructor, so any code that creates a setting must say
		/// whether it is enabled.
		/// </summary>
		public AutoSyncSetting(bool isEnabled)
		{
			IsEnabled = isEnabled;
		}

		[DataMember]
		public virtual string Name { get; set; }

		[DataMember]
		public virtual AutoSyncType ControllerName { get; set; }

		[DataMember]
		public bool IsEnabled { get; set; }

		[DataMember]
		public virtual int AutoSyncPriority { get; set; }
	}

	[DataContract(Name = "AutoSyncSetting")]
	public class BillsDownAutoSyncSetting : AutoSyncSetting
	{
		public BillsDownAutoSyncSetting(bool isEnabled) : base(isEnabled)
		{
		}

		/// <summary>
		/// This override has only a getter. A value assigned through the inherited setter goes to
		/// the base property and is never returned here. The same holds for ControllerName and
		/// AutoSyncPriority in every subclass.
		/// </summary>
		public override string Name
		{
			get { return Resources.BillsDownAutoSyncSettingName; }
		}

		public override AutoSyncType ControllerName
		{
			get { return AutoSyncType.BillsDown; }
		}

		/// <summary>
		/// Across the five subclasses the priorities run from 1 to 5 with none repeated: ReceiptsUp
		/// 1, ReceiptsDown 2, BillsDown 3, PaymentsDown 4 and PaymentHistories 5.
		/// </summary>
		public override int AutoSyncPriority
		{
			get { return 3; }
		}
	}

	[DataContract(Name = "AutoSyncSetting")]
	public class PaymentHistoriesAutoSyncSetting : AutoSyncSetting
	{
		public PaymentHistoriesAutoSyncSetting(bool isEnabled) : base(isEnabled)
		{
		}

		public override string Name
		{
			get { return Resources.PaymentHistoriesAutoSyncSettingName; }
		}

		public override AutoSyncType ControllerName
		{
			get { return AutoSyncType.PaymentHistoriesUp; }
		}

		public override int AutoSyncPriority
		{
			get { return 5; }
		}
	}

	[DataContract(Name = "AutoSyncSetting")]
	public class PaymentsDownAutoSyncSetting : AutoSyncSetting
	{
		public PaymentsDownAutoSyncSetting(bool isEnabled) : base(isEnabled)
		{
		}

		public override string Name
		{
			get { return Resources.PaymentsDownAutoSyncSettingName; }
		}

		public override AutoSyncType ControllerName
		{
			get { return AutoSyncType.PaymentsDown; }
		}

		public override int AutoSyncPriority
		{
			get { return 4; }
		}
	}

	[DataContract(Name = "AutoSyncSetting")]
	public class ReceiptsDownAutoSyncSetting : AutoSyncSetting
	{
		public ReceiptsDownAutoSyncSetting(bool isEnabled) : base(isEnabled)
		{
		}

		public override string Name
		{
			get { return Resources.PaymentReceiptsDownAutoSyncSettingName; }
		}

		public override AutoSyncType ControllerName
		{
			get { return AutoSyncType.PaymentReceiptsDown; }
		}

		public override int AutoSyncPriority
		{
			get { return 2; }
		}
	}

	[DataContract(Name = "AutoSyncSetting")]
	public class ReceiptsUpAutoSyncSetting : AutoSyncSetting
	{
		public ReceiptsUpAutoSyncSetting(bool isEnabled) : base(isEnabled)
		{
		}

		public override string Name
		{
			get { return Resources.ReceiptsUpAutoSyncSettingName; }
		}

		public override AutoSyncType ControllerName
		{
			get { return AutoSyncType.PaymentReceiptsUp; }
		}

		public override int AutoSyncPriority
		{
			get { return 1; }
		}
	}
}
