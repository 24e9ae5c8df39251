/*
 * Wraps the fault-clear-all services of one logical link and one parametrized fault-read service
 * as a COM-visible collection, and declares two COM interop interfaces. UpdateValues fills the
 * list from ExtensionDiagDeviceAccess and reuses old item objects when they match a fresh entry,
 * so items that clients still hold stay usable. Items that are dropped keep Valid false. The
 * public members check validity through IsValid. The explicit interface members move calls onto an
 * STA thread when STAInvoker requires it, then run the public members inside an
 * AutomationFlag(true) scope. Selection goes to the device access first and is then mirrored in
 * each item's IsSelected.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using torneTec.Common.Automation;
using torneTec.Common.Types.Automation;
using torneTec.PlatformManagement.Automation;
using torneTec.Common.ManagedResources;

namespace torneTec.PlatformObjects
{
	/// <summary>
	/// COM clients reach this class through the explicit IPmECUDiagnosticsFaultclearAlls members at
	/// the end of the class; managed callers use the public members directly.
	/// </summary>
	[ComVisible(true), ClassInterface(ClassInterfaceType.AutoDispatch)]
	[ComDefaultInterface(typeof(IPmECUDiagnosticsFaultclearAlls))]
	[TypeConverter(typeof(ExpandableObjectConverter))]
	public class PmECUDiagnosticsFaultclearAlls : IPmECUDiagnosticsFaultclearAlls
	{
		/// <summary>
		/// Set only by UpdateValues and passed back to the device access on selection and refresh,
		/// so they always name the link and service the list was last built for.
		/// </summary>
		private string logicalLinkName;
		private string faultreadServiceName;

		/// <summary>
		/// Source of the service list in UpdateValues and receiver of selection changes.
		/// </summary>
		private ExtensionDiagDeviceAccess diagDeviceAccess;
		/// <summary>
		/// Starts true; the Valid setter copies every change to all current items.
		/// </summary>
		private bool valid;
		/// <summary>
		/// Keeps the order returned by GetFaultClearAllServices, and numeric Item indexes refer to
		/// that order.
		/// </summary>
		private List<PmECUDiagnosticsFaultclearAll> faultClearAllList;
		private STAInvoker m_STAInvoker = new STAInvoker();

		/// <summary>
		/// diagDeviceAccess and the list must exist before UpdateValues runs, because it iterates
		/// the list and calls the device access.
		/// </summary>
		public PmECUDiagnosticsFaultclearAlls(string logicalLinkName, string parametrizedService, ExtensionDiagDeviceAccess deviceAccess)
		{
			diagDeviceAccess = deviceAccess;
			valid = true;
			faultClearAllList = new List<PmECUDiagnosticsFaultclearAll>();
			UpdateValues(logicalLinkName, parametrizedService);
		}

		/// <summary>
		/// An invalid collection still returns its count unless AutomationFlag.IsAutomated is set.
		/// </summary>
		public int Count
		{
			get { IsValid(); return faultClearAllList.Count; }
		}

		public System.Collections.IEnumerator GetEnumerator()
		{
			IsValid();
			return new GenericEnumeratorWrapper(faultClearAllList.GetEnumerator());
		}

		/// <summary>
		/// An invalid item is never reported as contained, even if its name is listed. Any other
		/// object is matched by ToString against UniqueName with ordinal, case-sensitive Equals,
		/// and a null item throws NullReferenceException.
		/// </summary>
		public bool Contains(object item)
		{
			IsValid();
			string name;

			if (item is PmECUDiagnosticsFaultclearAll)
			{
				if ((item as PmECUDiagnosticsFaultclearAll).Valid)
					name = (item as PmECUDiagnosticsFaultclearAll).UniqueName;
				else
					return false;
			}
			else
				name = item.ToString();

			foreach (var fca in faultClearAllList)
			{
				if (fca.UniqueName.Equals(name)) return true;
			}

			return false;
		}

		/// <summary>
		/// A string is always treated as a name, so "3" looks for a service named "3", not position
		/// 3. Any other index goes through Convert.ChangeType, which rounds, so 2.5 gives 2. An
		/// out-of-range int throws ArgumentOutOfRangeException from the list indexer. A huge long
		/// throws an uncaught OverflowException.
		/// </summary>
		public PmECUDiagnosticsFaultclearAll Item(object index)
		{
			IsValid();
			if (index is string)
			{
				// get the fault clear all service by name
				string name = index.ToString();

				foreach (var fca in faultClearAllList)
				{
					if (fca.UniqueName.Equals(name)) return fca;
				}
				// fallthrough to shared return for error handling
			}
			else
			{
				try
				{
					int i = (int)Convert.ChangeType(index, typeof(int));
					return faultClearAllList[i];
				}
				catch (InvalidCastException)
				{
					// fallthrough to shared return for error handling
				}
			}

			throw new System.ArgumentOutOfRangeException();
		}

		/// <summary>
		/// Returns the first item with IsSelected and falls back to item 0; on an empty list the
		/// indexer throws ArgumentOutOfRangeException.
		/// </summary>
		public PmECUDiagnosticsFaultclearAll GetSelectedFaultclearAll()
		{
			IsValid();
			foreach (var fca in faultClearAllList)
			{
				if (fca.IsSelected) return fca;
			}

			return faultClearAllList[0];
		}

		/// <summary>
		/// The getter skips IsValid, so clients can test validity without triggering the
		/// disconnected error.
		/// </summary>
		public bool Valid
		{
			get
			{
				return valid;
			}
			set
			{
				valid = value;

				foreach (var fca in faultClearAllList)
				{
					fca.Valid = value;
				}
			}
		}

		/// <summary>
		/// Throws a COMException with RPC_E_DISCONNECTED only when the object is invalid and
		/// AutomationFlag.IsAutomated is true. Otherwise callers proceed on the stale list.
		/// </summary>
		private void IsValid()
		{
			if (!valid && AutomationFlag.IsAutomated)
				throw new System.Runtime.InteropServices.COMException(Resource.Invalidobject, (int)DiagDeviceExtensionConstants.NativeRPCHResults.RPC_E_DISCONNECTED);
		}

		/// <summary>
		/// The device is updated first, so if that call throws, no IsSelected flag changes. A name
		/// that matches no item clears IsSelected on every item.
		/// </summary>
		public void SelectFaultClearAllService(string faultClearAllName)
		{
			diagDeviceAccess.SelectFaultClearAll(logicalLinkName, faultreadServiceName, faultClearAllName);
			foreach (var fca in faultClearAllList)
			{
				fca.IsSelected = (fca.UniqueName.Equals(faultClearAllName));
			}
		}

		/// <summary>
		/// Existing items are first marked invalid and then revived only if a fresh entry matches.
		/// Old items are keyed by ToString() but looked up by the fresh entry's UniqueName.
		/// </summary>
		public void UpdateValues(string logicalLinkName, string parametrizedName)
		{
			this.logicalLinkName = logicalLinkName;
			this.faultreadServiceName = parametrizedName;
			var oldFaultClearAlls = new Dictionary<string, PmECUDiagnosticsFaultclearAll>();

			foreach (var fca in faultClearAllList)
			{
				// Dictionary.Add throws ArgumentException if two old items give the same
				// ToString().
				oldFaultClearAlls.Add(fca.ToString(), fca);
				fca.Valid = false;
			}
			// The list is emptied before the device is queried, so if GetFaultClearAllServices
			// throws, the list stays empty and every old item stays invalid.
			faultClearAllList.Clear();

			foreach (var fca in diagDeviceAccess.GetFaultClearAllServices(this.logicalLinkName, this.faultreadServiceName))
			{
				PmECUDiagnosticsFaultclearAll c;
				// On a match, the old object is revived and refreshed from the fresh entry,
				// including IsSelected. Without a match, the object returned by the device access
				// is stored as is.
				if (oldFaultClearAlls.ContainsKey(fca.UniqueName))
				{
					c = oldFaultClearAlls[fca.UniqueName];
					c.Valid = true;
					c.UpdateValues(fca.ShortName, fca.LongName, fca.UniqueName, fca.Description, fca.DisplayName, fca.IsSelected);
				}
				else
				{
					c = fca;
				}
				// Every stored item, reused or new, gets this collection as its parent.
				c.SetParentFaultClearAllsCollection(this);
				faultClearAllList.Add(c);
			}
		}

		#region IPmECUDiagnosticsFaultclearAlls Members

		/// <summary>
		/// When InvokeRequired, the same explicit member is called again through STAInvoker, so the
		/// else branch runs on the STA thread inside an AutomationFlag(true) scope.
		/// </summary>
		int IPmECUDiagnosticsFaultclearAlls.Count
		{
			get
			{
				if (m_STAInvoker.InvokeRequired)
				{
					return m_STAInvoker.Call(new STAInvoker.STACallWrapper<int>(() => ((IPmECUDiagnosticsFaultclearAlls)this).Count));
				}
				else
					using (new AutomationFlag(true))
						return Count;
			}
		}

		/// <summary>
		/// Same pattern as Count: marshal to the STA thread if needed, then call the public member
		/// inside the AutomationFlag scope.
		/// </summary>
		System.Collections.IEnumerator IPmECUDiagnosticsFaultclearAlls.GetEnumerator()
		{
			if (m_STAInvoker.InvokeRequired)
			{
				return m_STAInvoker.Call(new STAInvoker.STACallWrapper<System.Collections.IEnumerator>(((IPmECUDiagnosticsFaultclearAlls)this).GetEnumerator));
			}
			else
				using (new AutomationFlag(true))
					return GetEnumerator();
		}

		/// <summary>
		/// The argument is forwarded through the STACallWrapper overload that takes one parameter.
		/// </summary>
		bool IPmECUDiagnosticsFaultclearAlls.Contains(object Item)
		{
			if (m_STAInvoker.InvokeRequired)
			{
				return m_STAInvoker.Call(new STAInvoker.STACallWrapper<bool, object>(((IPmECUDiagnosticsFaultclearAlls)this).Contains), Item);
			}
			else
				using (new AutomationFlag(true))
					return Contains(Item);
		}

		/// <summary>
		/// The public Item result is returned as IPmECUDiagnosticsFaultclearAll; the index is
		/// forwarded unchanged, so Item's string and numeric rules apply over COM too.
		/// </summary>
		IPmECUDiagnosticsFaultclearAll IPmECUDiagnosticsFaultclearAlls.Item(object Index)
		{
			if (m_STAInvoker.InvokeRequired)
			{
				return m_STAInvoker.Call(new STAInvoker.STACallWrapper<IPmECUDiagnosticsFaultclearAll, object>(((IPmECUDiagnosticsFaultclearAlls)this).Item), Index);
			}
			else
				using (new AutomationFlag(true))
					return Item(Index);
		}

		/// <summary>
		/// Also falls back to item 0 when no item is selected, with the same exception on an empty
		/// collection.
		/// </summary>
		IPmECUDiagnosticsFaultclearAll IPmECUDiagnosticsFaultclearAlls.GetSelectedFaultclearAll()
		{
			if (m_STAInvoker.InvokeRequired)
			{
				return m_STAInvoker.Call(new STAInvoker.STACallWrapper<IPmECUDiagnosticsFaultclearAll>(((IPmECUDiagnosticsFaultclearAlls)this).GetSelectedFaultclearAll));
			}
			else
				using (new AutomationFlag(true))
					return GetSelectedFaultclearAll();
		}

		#endregion
	}
	/// <summary>
	/// Because of ComImport and the IUnknown layout, the methods bind by their position in the
	/// native vtable, so adding, removing or reordering methods would call the wrong native
	/// entries.
	/// </summary>
	[ComImport, Guid("8B69BE17-B310-454d-86C1-848154143FC1"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	
public interface IDSDiagDevicePropertyPage_REDEF
	{
		/// <summary>
		/// The count comes back in plNumberOfVehicleInformations and the data as a raw pointer that
		/// the caller must marshal itself.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
		[return: MarshalAs(UnmanagedType.LPArray, SizeParamIndex = 1)]
		void GetVehicleInformations([MarshalAs(UnmanagedType.BStr)] out string pbstrSelectedVehicleShortName, out int plNumberOfVehicleInformations, out IntPtr ptvehinVehicleInformations); 
		
[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
		void SetSelectedVehicle([In, MarshalAs(UnmanagedType.BStr)] string bstrVehicleShortName);
		
[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
		void GetSelectedVehicle([MarshalAs(UnmanagedType.BStr)] out string bstrVehicleShortName);
		
/// <summary>
/// The logical links come back as a count plus a raw pointer, alongside two int flags.
/// </summary>
[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
		[return: MarshalAs(UnmanagedType.LPArray, SizeParamIndex = 2)]
		void GetLogicalLinksDataBaseInfo(out int plHideProtocolFunctionalGroupFlag, out int plCreateVariableDescriptionFlag, out int plNumberOfLogicalLinks, out IntPtr ptstrLogicalLinks);
		
/// <summary>
/// Takes the same flags, count and pointer shape that GetLogicalLinksDataBaseInfo returns.
/// </summary>
[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
		void SetLogicalLinksDataBaseInfo([In] int plHideProtocolFunctionalGroupFlag, [In] int plCreateVariableDescriptionFlag,
												  [In] int plNumberOfLogicalLinks, [In] IntPtr ptstrLogicalLinks);
		
[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
		[return: MarshalAs(UnmanagedType.LPArray, SizeParamIndex = 3)]
		void GetPurposeId([MarshalAs(UnmanagedType.BStr)] string bstrPurpose, out int plPurposeId);
		
/// <summary>
/// The list comes back as a count plus a raw pointer, in the same shape as
/// GetAvailableCANInterface.
/// </summary>
[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
		[return: MarshalAs(UnmanagedType.LPArray, SizeParamIndex = 1)]
		void GetAvailableComPorts([In] int lKlineInterfaceType, out int lNumberOfInterfaces, out IntPtr ptBstrInterfaceString);
		
[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
		[return: MarshalAs(UnmanagedType.LPArray, SizeParamIndex = 1)]
		void GetAvailableCANInterface(int lCanInterfaceType, out int plNumberOfInterfaces, out IntPtr ptBstrInterfaceString);
		
[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
		void SetCANInterfaceId([MarshalAs(UnmanagedType.BStr)] string bstrUserString, int lInterfaceType, int lSerialNumber);
		
[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
		void GetDiagDeviceName([MarshalAs(UnmanagedType.BStr)] out string bstrDeviceName);
		
[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
		void ExistVariableDescription(out int lVariableDescriptionFlag);
		/// <summary>
		/// The CAN API lookups take the interface type as uint.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
		void GetVendorNameFromCANAPI([In] uint ulCanInterfaceType, [MarshalAs(UnmanagedType.BStr)] out string bstrVendorName);
		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
		void GetInterfaceNameFromCANAPI([In] uint ulCanInterfaceType, [MarshalAs(UnmanagedType.BStr)] out string bstrInterfaceName);
		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
		void GetSupportsUserIdFromCANAPI([In] uint ulCanInterfaceType, out int bUserIdSupported);
		/// <summary>
		/// This is the reverse lookup from a vendor and interface name to the type value.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
		void GetIntefaceTypeFromCANAPI([In, MarshalAs(UnmanagedType.BStr)] string bstrVendorName,[In, MarshalAs(UnmanagedType.BStr)] string bstrInterfaceName, out uint pulInterfaceType);
		
/// <summary>
/// With PreserveSig, the native HRESULT comes back as the int result instead of being raised as an
/// exception, so callers must check it themselves.
/// </summary>
[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
		int GetConnectedInterfaceInfos([In, MarshalAs(UnmanagedType.BStr)] string bstrLogicalLinkName, [MarshalAs(UnmanagedType.BStr)] out string pbstrCOMPort, out int plSelectedComPort, out int plCanChannel, [MarshalAs(UnmanagedType.BStr)] out string pbstrOfflineUserID, [MarshalAs(UnmanagedType.BStr)] out string pbstrCanInterface, out int plCanIfType, out int plCanCardIndex);
	}

	/// <summary>
	/// COM interface of the diagnostics management (IDSCDiagMngDeviceAccess), redeclared for
	/// interop with the members for the ODX database and the configurability of the device.
	/// </summary>
	[ComImport, Guid("7B8FAB67-D851-4450-B3E1-F7589E890F8A"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	public interface IDSCDiagMngDeviceAccess_REDEF
	{
		/// <summary>
		/// Returns the files as a CoTaskMem block of tagDSTStructOdxDatabaseFile, which the caller frees.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
		void GetOdxDatabaseInfo([In, MarshalAs(UnmanagedType.BStr)] string bstrDeviceName, [MarshalAs(UnmanagedType.BStr)] out string pbstrOdxDatabaseName, out int plNumberOfFiles, out IntPtr ptOdxDatabaseFiles);

		/// <summary>
		/// The callee copies the files from the caller's block.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
		void SetOdxDatabaseInfo([In, MarshalAs(UnmanagedType.BStr)] string bstrDeviceName, [In, MarshalAs(UnmanagedType.BStr)] string bstrOdxDatabaseName, [In] int lDirtyFlag, [In] int lNumberOfFiles, [In] IntPtr ptOdxDatabaseFiles);

		/// <summary>
		/// Greater than 0 when the device is configurable; otherwise the message tells why not.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
		int IsDeviceConfigurable([In, MarshalAs(UnmanagedType.BStr)] string bstrDeviceName, [MarshalAs(UnmanagedType.BStr)] out string pbstrMessage);
	}
}
