internal partial class Module1
{
    /// <summary>
    /// Reads the GCHandle value kept as a 32-bit int in the first four bytes of root and replaces
    /// only its Target with t, so the slot keeps the same handle and just the referenced object
    /// changes. The slot must already hold a live handle from JoystickRootCreate. A zero slot, as
    /// JoystickRootFree leaves it, makes the cast to GCHandle throw InvalidOperationException.
    /// Returning root lets a caller chain the call.
    /// </summary>
    [System.Diagnostics.DebuggerStepThrough]
    [System.Security.SecurityCritical]
    internal unsafe static JoystickHandle* JoystickRootAssign(JoystickHandle* root, Trimble.Ssi.Interfaces.Joystick.ISsiJoystick t)
    {
        nint slotValue = new System.IntPtr(*(int*)root);
        System.Runtime.InteropServices.GCHandle slotHandle = (System.Runtime.InteropServices.GCHandle)slotValue;
        slotHandle.Target = t;
        return root;
    }
    /// <summary>
    /// Frees the handle first and then writes 0 into the slot. After this the slot must be created
    /// again before any Assign or Get. A second Free on the same slot finds 0 and throws rather
    /// than freeing the handle twice.
    /// </summary>
    [System.Diagnostics.DebuggerStepThrough]
    [System.Security.SecurityCritical]
    internal unsafe static void JoystickRootFree(JoystickHandle* root)
    {
        nint slotValue = new System.IntPtr(*(int*)root);
        System.Runtime.InteropServices.GCHandle slotHandle = (System.Runtime.InteropServices.GCHandle)slotValue;
        slotHandle.Free();
        *(int*)root = 0;
    }
    /// <summary>
    /// Allocates a normal GCHandle that already targets t, which keeps t reachable for the garbage
    /// collector until the matching JoystickRootFree. The handle's value is stored into the slot as
    /// an int. This does in one step what the empty JoystickRootCreate followed by
    /// JoystickRootAssign does in two.
    /// </summary>
    internal unsafe static JoystickHandle* JoystickRootCreate(JoystickHandle* root, Trimble.Ssi.Interfaces.Joystick.ISsiJoystick t)
    {
        System.IntPtr slotValue = (System.IntPtr)System.Runtime.InteropServices.GCHandle.Alloc(t);
        *(int*)root = (int)slotValue.ToPointer();
        return root;
    }
    /// <summary>
    /// Allocates a handle with no target, so the slot reads as null until an Assign fills it in.
    /// From here on the slot owns the handle and needs one Free; without it the handle is never
    /// released, and a second Free throws.
    /// </summary>
    [System.Diagnostics.DebuggerStepThrough]
    [System.Security.SecuritySafeCritical]
    internal unsafe static JoystickHandle* JoystickRootCreate(JoystickHandle* root)
    {
        System.IntPtr slotValue = (System.IntPtr)System.Runtime.InteropServices.GCHandle.Alloc(null);
        *(int*)root = (int)slotValue.ToPointer();
        return root;
    }
    /// <summary>
    /// Turns the stored int back into a GCHandle and casts its Target to ISsiTrackLight. A slot
    /// that was created empty and never assigned yields null. A target of any other type makes the
    /// cast throw InvalidCastException.
    /// </summary>
    [System.Security.SecuritySafeCritical]
    internal unsafe static Trimble.Ssi.Interfaces.TotalStation.ISsiTrackLight TrackLightRootGet(TrackLightHandle* root)
    {
        nint slotValue = new System.IntPtr(*(int*)root);
        System.Runtime.InteropServices.GCHandle slotHandle = (System.Runtime.InteropServices.GCHandle)slotValue;
        return (Trimble.Ssi.Interfaces.TotalStation.ISsiTrackLight)slotHandle.Target;
    }
    /// <summary>
    /// Uses the same slot protocol as JoystickRootAssign. Only the Target changes, so any code
    /// holding this slot sees the new object on its next TrackLightRootGet.
    /// </summary>
    [System.Diagnostics.DebuggerStepThrough]
    [System.Security.SecurityCritical]
    internal unsafe static TrackLightHandle* TrackLightRootAssign(TrackLightHandle* root, Trimble.Ssi.Interfaces.TotalStation.ISsiTrackLight t)
    {
        nint slotValue = new System.IntPtr(*(int*)root);
        System.Runtime.InteropServices.GCHandle slotHandle = (System.Runtime.InteropServices.GCHandle)slotValue;
        slotHandle.Target = t;
        return root;
    }
    /// <summary>
    /// After the free the slot holds 0, so TrackLightRootGet and TrackLightRootAssign cannot use it
    /// until TrackLightRootCreate runs again.
    /// </summary>
    [System.Diagnostics.DebuggerStepThrough]
    [System.Security.SecurityCritical]
    internal unsafe static void TrackLightRootFree(TrackLightHandle* root)
    {
        nint slotValue = new System.IntPtr(*(int*)root);
        System.Runtime.InteropServices.GCHandle slotHandle = (System.Runtime.InteropServices.GCHandle)slotValue;
        slotHandle.Free();
        *(int*)root = 0;
    }
    /// <summary>
    /// Filling this slot takes TrackLightRootCreate and then TrackLightRootAssign, in that order,
    /// because Assign expects a live handle to be in the slot already.
    /// </summary>
    [System.Diagnostics.DebuggerStepThrough]
    [System.Security.SecuritySafeCritical]
    internal unsafe static TrackLightHandle* TrackLightRootCreate(TrackLightHandle* root)
    {
        System.IntPtr slotValue = (System.IntPtr)System.Runtime.InteropServices.GCHandle.Alloc(null);
        *(int*)root = (int)slotValue.ToPointer();
        return root;
    }
    /// <summary>
    /// Returns the ISsiIdleAngles held by the slot's handle, or null while the slot is still empty
    /// after IdleAnglesRootCreate.
    /// </summary>
    [System.Security.SecuritySafeCritical]
    internal unsafe static Trimble.Ssi.Interfaces.TotalStation.ISsiIdleAngles IdleAnglesRootGet(IdleAnglesHandle* root)
    {
        nint slotValue = new System.IntPtr(*(int*)root);
        System.Runtime.InteropServices.GCHandle slotHandle = (System.Runtime.InteropServices.GCHandle)slotValue;
        return (Trimble.Ssi.Interfaces.TotalStation.ISsiIdleAngles)slotHandle.Target;
    }
    /// <summary>
    /// Swaps the handle's Target to t and returns the same root. The previous target is no longer
    /// held by this handle once this runs.
    /// </summary>
    [System.Diagnostics.DebuggerStepThrough]
    [System.Security.SecurityCritical]
    internal unsafe static IdleAnglesHandle* IdleAnglesRootAssign(IdleAnglesHandle* root, Trimble.Ssi.Interfaces.TotalStation.ISsiIdleAngles t)
    {
        nint slotValue = new System.IntPtr(*(int*)root);
        System.Runtime.InteropServices.GCHandle slotHandle = (System.Runtime.InteropServices.GCHandle)slotValue;
        slotHandle.Target = t;
        return root;
    }
    /// <summary>
    /// Leaves 0 in the slot, which IdleAnglesRootGet cannot turn back into a handle.
    /// </summary>
    [System.Diagnostics.DebuggerStepThrough]
    [System.Security.SecurityCritical]
    internal unsafe static void IdleAnglesRootFree(IdleAnglesHandle* root)
    {
        nint slotValue = new System.IntPtr(*(int*)root);
        System.Runtime.InteropServices.GCHandle slotHandle = (System.Runtime.InteropServices.GCHandle)slotValue;
        slotHandle.Free();
        *(int*)root = 0;
    }
    /// <summary>
    /// Starts the slot with an empty handle, so IdleAnglesRootGet returns null until
    /// IdleAnglesRootAssign runs.
    /// </summary>
    [System.Diagnostics.DebuggerStepThrough]
    [System.Security.SecuritySafeCritical]
    internal unsafe static IdleAnglesHandle* IdleAnglesRootCreate(IdleAnglesHandle* root)
    {
        System.IntPtr slotValue = (System.IntPtr)System.Runtime.InteropServices.GCHandle.Alloc(null);
        *(int*)root = (int)slotValue.ToPointer();
        return root;
    }
    /// <summary>
    /// Casts the handle's Target to ISsiServo, giving null for a slot that was created empty and
    /// never assigned.
    /// </summary>
    [System.Security.SecuritySafeCritical]
    internal unsafe static Trimble.Ssi.Interfaces.Servo.ISsiServo ServoRootGet(ServoHandle* root)
    {
        nint slotValue = new System.IntPtr(*(int*)root);
        System.Runtime.InteropServices.GCHandle slotHandle = (System.Runtime.InteropServices.GCHandle)slotValue;
        return (Trimble.Ssi.Interfaces.Servo.ISsiServo)slotHandle.Target;
    }
    /// <summary>
    /// Keeps the existing handle and points it at the new servo object. The slot must have been
    /// created and not yet freed.
    /// </summary>
    [System.Diagnostics.DebuggerStepThrough]
    [System.Security.SecurityCritical]
    internal unsafe static ServoHandle* ServoRootAssign(ServoHandle* root, Trimble.Ssi.Interfaces.Servo.ISsiServo t)
    {
        nint slotValue = new System.IntPtr(*(int*)root);
        System.Runtime.InteropServices.GCHandle slotHandle = (System.Runtime.InteropServices.GCHandle)slotValue;
        slotHandle.Target = t;
        return root;
    }
    /// <summary>
    /// Releases the handle and clears the slot, so the servo object is no longer held through it.
    /// </summary>
    [System.Diagnostics.DebuggerStepThrough]
    [System.Security.SecurityCritical]
    internal unsafe static void ServoRootFree(ServoHandle* root)
    {
        nint slotValue = new System.IntPtr(*(int*)root);
        System.Runtime.InteropServices.GCHandle slotHandle = (System.Runtime.InteropServices.GCHandle)slotValue;
        slotHandle.Free();
        *(int*)root = 0;
    }
    /// <summary>
    /// Creates the empty servo slot that ServoRootAssign later fills.
    /// </summary>
    [System.Diagnostics.DebuggerStepThrough]
    [System.Security.SecuritySafeCritical]
    internal unsafe static ServoHandle* ServoRootCreate(ServoHandle* root)
    {
        System.IntPtr slotValue = (System.IntPtr)System.Runtime.InteropServices.GCHandle.Alloc(null);
        *(int*)root = (int)slotValue.ToPointer();
        return root;
    }
    /// <summary>
    /// The target here is a tiltDelegate rather than an interface. While the handle is allocated,
    /// the delegate object stays reachable, so it cannot be collected while the slot is live.
    /// </summary>
    [System.Security.SecuritySafeCritical]
    internal unsafe static tiltDelegate TiltCallbackRootGet(TiltCallbackHandle* root)
    {
        nint slotValue = new System.IntPtr(*(int*)root);
        System.Runtime.InteropServices.GCHandle slotHandle = (System.Runtime.InteropServices.GCHandle)slotValue;
        return (tiltDelegate)slotHandle.Target;
    }
    /// <summary>
    /// Replacing the target through the handle keeps the new delegate reachable and stops holding
    /// the old one.
    /// </summary>
    [System.Diagnostics.DebuggerStepThrough]
    [System.Security.SecurityCritical]
    internal unsafe static TiltCallbackHandle* TiltCallbackRootAssign(TiltCallbackHandle* root, tiltDelegate t)
    {
        nint slotValue = new System.IntPtr(*(int*)root);
        System.Runtime.InteropServices.GCHandle slotHandle = (System.Runtime.InteropServices.GCHandle)slotValue;
        slotHandle.Target = t;
        return root;
    }
    /// <summary>
    /// After this the delegate is held by this slot no more, and the slot reads as 0.
    /// </summary>
    [System.Diagnostics.DebuggerStepThrough]
    [System.Security.SecurityCritical]
    internal unsafe static void TiltCallbackRootFree(TiltCallbackHandle* root)
    {
        nint slotValue = new System.IntPtr(*(int*)root);
        System.Runtime.InteropServices.GCHandle slotHandle = (System.Runtime.InteropServices.GCHandle)slotValue;
        slotHandle.Free();
        *(int*)root = 0;
    }
    /// <summary>
    /// Creates an empty callback slot, so TiltCallbackRootGet returns null until
    /// TiltCallbackRootAssign is called.
    /// </summary>
    [System.Diagnostics.DebuggerStepThrough]
    [System.Security.SecuritySafeCritical]
    internal unsafe static TiltCallbackHandle* TiltCallbackRootCreate(TiltCallbackHandle* root)
    {
        System.IntPtr slotValue = (System.IntPtr)System.Runtime.InteropServices.GCHandle.Alloc(null);
        *(int*)root = (int)slotValue.ToPointer();
        return root;
    }
    /// <summary>
    /// Casts the Target to ISsiTilt. As with the other slots, reading a freed slot that holds 0
    /// throws instead of returning null.
    /// </summary>
    [System.Security.SecuritySafeCritical]
    internal unsafe static Trimble.Ssi.Interfaces.Tilt.ISsiTilt TiltRootGet(TiltHandle* root)
    {
        nint slotValue = new System.IntPtr(*(int*)root);
        System.Runtime.InteropServices.GCHandle slotHandle = (System.Runtime.InteropServices.GCHandle)slotValue;
        return (Trimble.Ssi.Interfaces.Tilt.ISsiTilt)slotHandle.Target;
    }
    /// <summary>
    /// Points the existing tilt handle at t, so the slot's value does not change.
    /// </summary>
    [System.Diagnostics.DebuggerStepThrough]
    [System.Security.SecurityCritical]
    internal unsafe static TiltHandle* TiltRootAssign(TiltHandle* root, Trimble.Ssi.Interfaces.Tilt.ISsiTilt t)
    {
        nint slotValue = new System.IntPtr(*(int*)root);
        System.Runtime.InteropServices.GCHandle slotHandle = (System.Runtime.InteropServices.GCHandle)slotValue;
        slotHandle.Target = t;
        return root;
    }
    /// <summary>
    /// Frees the tilt handle and zeros the slot.
    /// </summary>
    [System.Diagnostics.DebuggerStepThrough]
    [System.Security.SecurityCritical]
    internal unsafe static void TiltRootFree(TiltHandle* root)
    {
        nint slotValue = new System.IntPtr(*(int*)root);
        System.Runtime.InteropServices.GCHandle slotHandle = (System.Runtime.InteropServices.GCHandle)slotValue;
        slotHandle.Free();
        *(int*)root = 0;
    }
    /// <summary>
    /// Creates an empty tilt slot to be filled later by TiltRootAssign.
    /// </summary>
    [System.Diagnostics.DebuggerStepThrough]
    [System.Security.SecuritySafeCritical]
    internal unsafe static TiltHandle* TiltRootCreate(TiltHandle* root)
    {
        System.IntPtr slotValue = (System.IntPtr)System.Runtime.InteropServices.GCHandle.Alloc(null);
        *(int*)root = (int)slotValue.ToPointer();
        return root;
    }
    /// <summary>
    /// This slot holds a ReceiverFileListContainer object, cast directly from the handle's Target.
    /// </summary>
    [System.Security.SecuritySafeCritical]
    internal unsafe static Trimble.Ssi.Interfaces.Gnss.ReceiverFiles.ReceiverFileListContainer ReceiverFilesRootGet(ReceiverFilesHandle* root)
    {
        nint slotValue = new System.IntPtr(*(int*)root);
        System.Runtime.InteropServices.GCHandle slotHandle = (System.Runtime.InteropServices.GCHandle)slotValue;
        return (Trimble.Ssi.Interfaces.Gnss.ReceiverFiles.ReceiverFileListContainer)slotHandle.Target;
    }
    /// <summary>
    /// Sets the container as the handle's Target. The handle value in the slot stays the same.
    /// </summary>
    [System.Security.SecurityCritical]
    [System.Diagnostics.DebuggerStepThrough]
    internal unsafe static ReceiverFilesHandle* ReceiverFilesRootAssign(ReceiverFilesHandle* root, Trimble.Ssi.Interfaces.Gnss.ReceiverFiles.ReceiverFileListContainer t)
    {
        nint slotValue = new System.IntPtr(*(int*)root);
        System.Runtime.InteropServices.GCHandle slotHandle = (System.Runtime.InteropServices.GCHandle)slotValue;
        slotHandle.Target = t;
        return root;
    }
    /// <summary>
    /// Frees the container's handle, after which the slot holds 0.
    /// </summary>
    [System.Diagnostics.DebuggerStepThrough]
    [System.Security.SecurityCritical]
    internal unsafe static void ReceiverFilesRootFree(ReceiverFilesHandle* root)
    {
        nint slotValue = new System.IntPtr(*(int*)root);
        System.Runtime.InteropServices.GCHandle slotHandle = (System.Runtime.InteropServices.GCHandle)slotValue;
        slotHandle.Free();
        *(int*)root = 0;
    }
    /// <summary>
    /// Creates the empty receiver-files slot that ReceiverFilesRootAssign later fills.
    /// </summary>
    [System.Diagnostics.DebuggerStepThrough]
    [System.Security.SecuritySafeCritical]
    internal unsafe static ReceiverFilesHandle* ReceiverFilesRootCreate(ReceiverFilesHandle* root)
    {
        System.IntPtr slotValue = (System.IntPtr)System.Runtime.InteropServices.GCHandle.Alloc(null);
        *(int*)root = (int)slotValue.ToPointer();
        return root;
    }
    /// <summary>
    /// Casts the Target to ILinkParameterExternalRadioSettings, giving null for an empty slot.
    /// </summary>
    [System.Security.SecuritySafeCritical]
    internal unsafe static Trimble.Ssi.Interfaces.Gnss.Rtk.ILinkParameterExternalRadioSettings ExternalRadioRootGet(ExternalRadioHandle* root)
    {
        nint slotValue = new System.IntPtr(*(int*)root);
        System.Runtime.InteropServices.GCHandle slotHandle = (System.Runtime.InteropServices.GCHandle)slotValue;
        return (Trimble.Ssi.Interfaces.Gnss.Rtk.ILinkParameterExternalRadioSettings)slotHandle.Target;
    }
    /// <summary>
    /// Has the same body as ExternalRadioRootGet. It reads the Target and leaves the handle in
    /// place, so both give the same object for the same slot.
    /// </summary>
    [System.Security.SecuritySafeCritical]
    internal unsafe static Trimble.Ssi.Interfaces.Gnss.Rtk.ILinkParameterExternalRadioSettings ExternalRadioRootDeref(ExternalRadioHandle* root)
    {
        nint slotValue = new System.IntPtr(*(int*)root);
        System.Runtime.InteropServices.GCHandle slotHandle = (System.Runtime.InteropServices.GCHandle)slotValue;
        return (Trimble.Ssi.Interfaces.Gnss.Rtk.ILinkParameterExternalRadioSettings)slotHandle.Target;
    }
    /// <summary>
    /// Replaces the external radio settings object held by the slot's handle.
    /// </summary>
    [System.Diagnostics.DebuggerStepThrough]
    [System.Security.SecurityCritical]
    internal unsafe static ExternalRadioHandle* ExternalRadioRootAssign(ExternalRadioHandle* root, Trimble.Ssi.Interfaces.Gnss.Rtk.ILinkParameterExternalRadioSettings t)
    {
        nint slotValue = new System.IntPtr(*(int*)root);
        System.Runtime.InteropServices.GCHandle slotHandle = (System.Runtime.InteropServices.GCHandle)slotValue;
        slotHandle.Target = t;
        return root;
    }
    /// <summary>
    /// Frees the handle and writes 0 into the slot.
    /// </summary>
    [System.Diagnostics.DebuggerStepThrough]
    [System.Security.SecurityCritical]
    internal unsafe static void ExternalRadioRootFree(ExternalRadioHandle* root)
    {
        nint slotValue = new System.IntPtr(*(int*)root);
        System.Runtime.InteropServices.GCHandle slotHandle = (System.Runtime.InteropServices.GCHandle)slotValue;
        slotHandle.Free();
        *(int*)root = 0;
    }
    /// <summary>
    /// Creates the empty external radio slot.
    /// </summary>
    [System.Diagnostics.DebuggerStepThrough]
    [System.Security.SecuritySafeCritical]
    internal unsafe static ExternalRadioHandle* ExternalRadioRootCreate(ExternalRadioHandle* root)
    {
        System.IntPtr slotValue = (System.IntPtr)System.Runtime.InteropServices.GCHandle.Alloc(null);
        *(int*)root = (int)slotValue.ToPointer();
        return root;
    }
    /// <summary>
    /// Casts the Target to ILinkParameterInternalRadioSettings, giving null for an empty slot.
    /// </summary>
    [System.Security.SecuritySafeCritical]
    internal unsafe static Trimble.Ssi.Interfaces.Gnss.Rtk.ILinkParameterInternalRadioSettings InternalRadioRootGet(InternalRadioHandle* root)
    {
        nint slotValue = new System.IntPtr(*(int*)root);
        System.Runtime.InteropServices.GCHandle slotHandle = (System.Runtime.InteropServices.GCHandle)slotValue;
        return (Trimble.Ssi.Interfaces.Gnss.Rtk.ILinkParameterInternalRadioSettings)slotHandle.Target;
    }
    /// <summary>
    /// Same body as InternalRadioRootGet, so it returns the same object and does not change the
    /// slot.
    /// </summary>
    [System.Security.SecuritySafeCritical]
    internal unsafe static Trimble.Ssi.Interfaces.Gnss.Rtk.ILinkParameterInternalRadioSettings InternalRadioRootDeref(InternalRadioHandle* root)
    {
        nint slotValue = new System.IntPtr(*(int*)root);
        System.Runtime.InteropServices.GCHandle slotHandle = (System.Runtime.InteropServices.GCHandle)slotValue;
        return (Trimble.Ssi.Interfaces.Gnss.Rtk.ILinkParameterInternalRadioSettings)slotHandle.Target;
    }
    /// <summary>
    /// Replaces the internal radio settings object held by the slot's handle.
    /// </summary>
    [System.Diagnostics.DebuggerStepThrough]
    [System.Security.SecurityCritical]
    internal unsafe static InternalRadioHandle* InternalRadioRootAssign(InternalRadioHandle* root, Trimble.Ssi.Interfaces.Gnss.Rtk.ILinkParameterInternalRadioSettings t)
    {
        nint slotValue = new System.IntPtr(*(int*)root);
        System.Runtime.InteropServices.GCHandle slotHandle = (System.Runtime.InteropServices.GCHandle)slotValue;
        slotHandle.Target = t;
        return root;
    }
    /// <summary>
    /// Frees the handle and writes 0 into the slot.
    /// </summary>
    [System.Diagnostics.DebuggerStepThrough]
    [System.Security.SecurityCritical]
    internal unsafe static void InternalRadioRootFree(InternalRadioHandle* root)
    {
        nint slotValue = new System.IntPtr(*(int*)root);
        System.Runtime.InteropServices.GCHandle slotHandle = (System.Runtime.InteropServices.GCHandle)slotValue;
        slotHandle.Free();
        *(int*)root = 0;
    }
    /// <summary>
    /// Creates the empty internal radio slot.
    /// </summary>
    [System.Diagnostics.DebuggerStepThrough]
    [System.Security.SecuritySafeCritical]
    internal unsafe static InternalRadioHandle* InternalRadioRootCreate(InternalRadioHandle* root)
    {
        System.IntPtr slotValue = (System.IntPtr)System.Runtime.InteropServices.GCHandle.Alloc(null);
        *(int*)root = (int)slotValue.ToPointer();
        return root;
    }
    /// <summary>
    /// Casts the Target to positioningDelegate, giving null until a delegate is assigned.
    /// </summary>
    [System.Security.SecuritySafeCritical]
    internal unsafe static positioningDelegate PositioningCallbackRootGet(PositioningCallbackHandle* root)
    {
        nint slotValue = new System.IntPtr(*(int*)root);
        System.Runtime.InteropServices.GCHandle slotHandle = (System.Runtime.InteropServices.GCHandle)slotValue;
        return (positioningDelegate)slotHandle.Target;
    }
    /// <summary>
    /// Swaps the delegate the handle holds. The handle itself stays the same.
    /// </summary>
    [System.Diagnostics.DebuggerStepThrough]
    [System.Security.SecurityCritical]
    internal unsafe static PositioningCallbackHandle* PositioningCallbackRootAssign(PositioningCallbackHandle* root, positioningDelegate t)
    {
        nint slotValue = new System.IntPtr(*(int*)root);
        System.Runtime.InteropServices.GCHandle slotHandle = (System.Runtime.InteropServices.GCHandle)slotValue;
        slotHandle.Target = t;
        return root;
    }
    /// <summary>
    /// Releases the delegate's handle and clears the slot.
    /// </summary>
    [System.Diagnostics.DebuggerStepThrough]
    [System.Security.SecurityCritical]
    internal unsafe static void PositioningCallbackRootFree(PositioningCallbackHandle* root)
    {
        nint slotValue = new System.IntPtr(*(int*)root);
        System.Runtime.InteropServices.GCHandle slotHandle = (System.Runtime.InteropServices.GCHandle)slotValue;
        slotHandle.Free();
        *(int*)root = 0;
    }
    /// <summary>
    /// Allocates the handle with the positioningDelegate already as its target. The delegate is
    /// therefore held from creation on, without a separate PositioningCallbackRootAssign.
    /// </summary>
    internal unsafe static PositioningCallbackHandle* PositioningCallbackRootCreate(PositioningCallbackHandle* root, positioningDelegate t)
    {
        System.IntPtr slotValue = (System.IntPtr)System.Runtime.InteropServices.GCHandle.Alloc(t);
        *(int*)root = (int)slotValue.ToPointer();
        return root;
    }
    /// <summary>
    /// Creates an empty positioning callback slot, so PositioningCallbackRootGet returns null until
    /// PositioningCallbackRootAssign runs.
    /// </summary>
    [System.Diagnostics.DebuggerStepThrough]
    [System.Security.SecuritySafeCritical]
    internal unsafe static PositioningCallbackHandle* PositioningCallbackRootCreate(PositioningCallbackHandle* root)
    {
        System.IntPtr slotValue = (System.IntPtr)System.Runtime.InteropServices.GCHandle.Alloc(null);
        *(int*)root = (int)slotValue.ToPointer();
        return root;
    }
    /// <summary>
    /// Casts the Target to connectDelegate, giving null until a delegate is assigned.
    /// </summary>
    [System.Security.SecuritySafeCritical]
    internal unsafe static connectDelegate ConnectCallbackRootGet(ConnectCallbackHandle* root)
    {
        nint slotValue = new System.IntPtr(*(int*)root);
        System.Runtime.InteropServices.GCHandle slotHandle = (System.Runtime.InteropServices.GCHandle)slotValue;
        return (connectDelegate)slotHandle.Target;
    }
    /// <summary>
    /// Swaps the delegate the handle holds. The handle itself stays the same.
    /// </summary>
    [System.Diagnostics.DebuggerStepThrough]
    [System.Security.SecurityCritical]
    internal unsafe static ConnectCallbackHandle* ConnectCallbackRootAssign(ConnectCallbackHandle* root, connectDelegate t)
    {
        nint slotValue = new System.IntPtr(*(int*)root);
        System.Runtime.InteropServices.GCHandle slotHandle = (System.Runtime.InteropServices.GCHandle)slotValue;
        slotHandle.Target = t;
        return root;
    }
    /// <summary>
    /// Releases the delegate's handle and clears the slot.
    /// </summary>
    [System.Diagnostics.DebuggerStepThrough]
    [System.Security.SecurityCritical]
    internal unsafe static void ConnectCallbackRootFree(ConnectCallbackHandle* root)
    {
        nint slotValue = new System.IntPtr(*(int*)root);
        System.Runtime.InteropServices.GCHandle slotHandle = (System.Runtime.InteropServices.GCHandle)slotValue;
        slotHandle.Free();
        *(int*)root = 0;
    }
    /// <summary>
    /// Creates an empty connect callback slot.
    /// </summary>
    [System.Diagnostics.DebuggerStepThrough]
    [System.Security.SecuritySafeCritical]
    internal unsafe static ConnectCallbackHandle* ConnectCallbackRootCreate(ConnectCallbackHandle* root)
    {
        System.IntPtr slotValue = (System.IntPtr)System.Runtime.InteropServices.GCHandle.Alloc(null);
        *(int*)root = (int)slotValue.ToPointer();
        return root;
    }
    /// <summary>
    /// The slot type is JoystickControlHandle, but the object it holds is a CTrimbleSensor, so this
    /// group reads and writes sensors through JoystickControlHandle pointers.
    /// </summary>
    [System.Security.SecuritySafeCritical]
    internal unsafe static CTrimbleSensor SensorRootGet(JoystickControlHandle* root)
    {
        nint slotValue = new System.IntPtr(*(int*)root);
        System.Runtime.InteropServices.GCHandle slotHandle = (System.Runtime.InteropServices.GCHandle)slotValue;
        return (CTrimbleSensor)slotHandle.Target;
    }
    /// <summary>
    /// Same body as SensorRootGet. It returns the CTrimbleSensor target without changing the
    /// handle.
    /// </summary>
    [System.Security.SecuritySafeCritical]
    internal unsafe static CTrimbleSensor SensorRootDeref(JoystickControlHandle* root)
    {
        nint slotValue = new System.IntPtr(*(int*)root);
        System.Runtime.InteropServices.GCHandle slotHandle = (System.Runtime.InteropServices.GCHandle)slotValue;
        return (CTrimbleSensor)slotHandle.Target;
    }
    /// <summary>
    /// Points the existing handle at the sensor t.
    /// </summary>
    [System.Diagnostics.DebuggerStepThrough]
    [System.Security.SecurityCritical]
    internal unsafe static JoystickControlHandle* SensorRootAssign(JoystickControlHandle* root, CTrimbleSensor t)
    {
        nint slotValue = new System.IntPtr(*(int*)root);
        System.Runtime.InteropServices.GCHandle slotHandle = (System.Runtime.InteropServices.GCHandle)slotValue;
        slotHandle.Target = t;
        return root;
    }
    /// <summary>
    /// Frees the sensor handle and zeros the slot.
    /// </summary>
    [System.Diagnostics.DebuggerStepThrough]
    [System.Security.SecurityCritical]
    internal unsafe static void SensorRootFree(JoystickControlHandle* root)
    {
        nint slotValue = new System.IntPtr(*(int*)root);
        System.Runtime.InteropServices.GCHandle slotHandle = (System.Runtime.InteropServices.GCHandle)slotValue;
        slotHandle.Free();
        *(int*)root = 0;
    }
    /// <summary>
    /// Creates an empty sensor slot, so SensorRootGet returns null until SensorRootAssign runs.
    /// </summary>
    [System.Diagnostics.DebuggerStepThrough]
    [System.Security.SecuritySafeCritical]
    internal unsafe static JoystickControlHandle* SensorRootCreate(JoystickControlHandle* root)
    {
        System.IntPtr slotValue = (System.IntPtr)System.Runtime.InteropServices.GCHandle.Alloc(null);
        *(int*)root = (int)slotValue.ToPointer();
        return root;
    }
    /// <summary>
    /// Casts the Target to ISensor, giving null for an empty slot.
    /// </summary>
    [System.Security.SecuritySafeCritical]
    internal unsafe static Trimble.Ssi.ISensor SsiSensorRootGet(SsiSensorHandle* root)
    {
        nint slotValue = new System.IntPtr(*(int*)root);
        System.Runtime.InteropServices.GCHandle slotHandle = (System.Runtime.InteropServices.GCHandle)slotValue;
        return (Trimble.Ssi.ISensor)slotHandle.Target;
    }
    /// <summary>
    /// Points the existing handle at the sensor t.
    /// </summary>
    [System.Diagnostics.DebuggerStepThrough]
    [System.Security.SecurityCritical]
    internal unsafe static SsiSensorHandle* SsiSensorRootAssign(SsiSensorHandle* root, Trimble.Ssi.ISensor t)
    {
        nint slotValue = new System.IntPtr(*(int*)root);
        System.Runtime.InteropServices.GCHandle slotHandle = (System.Runtime.InteropServices.GCHandle)slotValue;
        slotHandle.Target = t;
        return root;
    }
    /// <summary>
    /// Frees the handle and leaves 0 in the slot.
    /// </summary>
    [System.Diagnostics.DebuggerStepThrough]
    [System.Security.SecurityCritical]
    internal unsafe static void SsiSensorRootFree(SsiSensorHandle* root)
    {
        nint slotValue = new System.IntPtr(*(int*)root);
        System.Runtime.InteropServices.GCHandle slotHandle = (System.Runtime.InteropServices.GCHandle)slotValue;
        slotHandle.Free();
        *(int*)root = 0;
    }
    /// <summary>
    /// Creates an empty ISensor slot.
    /// </summary>
    [System.Diagnostics.DebuggerStepThrough]
    [System.Security.SecuritySafeCritical]
    internal unsafe static SsiSensorHandle* SsiSensorRootCreate(SsiSensorHandle* root)
    {
        System.IntPtr slotValue = (System.IntPtr)System.Runtime.InteropServices.GCHandle.Alloc(null);
        *(int*)root = (int)slotValue.ToPointer();
        return root;
    }
    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal unsafe static bool StringEquals(ATL.CStringT* str1, sbyte* psz2)
    {
        // CStringT_Compare returns 0 for equal strings, so any nonzero result means the strings
        // differ.
        return CStringT_Compare(str1, psz2) == 0;
    }
    /// <summary>
    /// Treats the byte at offset 4 of the sentry as a flag. Any nonzero value gives true and zero
    /// gives false.
    /// </summary>
    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal unsafe static bool SentryIsOk(std.InputStream.sentry* self)
    {
        return *(sbyte*)((nint)self + 4) != 0;
    }
    /// <summary>
    /// Adds the 64-bit values at offsets 8 and 0 of the position. For example, 4096 at offset 0 and
    /// 12 at offset 8 give 4108.
    /// </summary>
    internal unsafe static long StreamPositionToOffset(std.StreamPosition* self)
    {
        return *(long*)((nint)self + 8) + *(long*)self;
    }
    /// <summary>
    /// Reinterprets the vector's own address as its allocator, so no field is read and the
    /// allocator is taken to sit at offset 0 of the vector.
    /// </summary>
    internal unsafe static std.PointAllocator* PointVectorAllocator(std.PointVector* self)
    {
        return (std.PointAllocator*)self;
    }
    internal unsafe static void PointVectorOrphanRange(std.PointVector* self, tagPOINT* first, tagPOINT* last)
    {
    }
    internal unsafe static uint PointVectorSize(std.PointVector* self)
    {
        // The end pointer at offset 4 minus the begin pointer at offset 0 gives a byte count, and
        // each tagPOINT is 8 bytes; for example, begin 0x1000 and end 0x1028 span 40 bytes, which
        // is 5 points.
        return (uint)(*(int*)((nint)self + 4) - *(int*)self >> 3);
    }
    /// <summary>
    /// 536870911 is the largest count whose size at 8 bytes per tagPOINT still fits in a uint.
    /// 536870911 times 8 is 4294967288, while one more point would need 4294967296 and wrap to 0.
    /// PointAllocatorMaxSize returns the same limit.
    /// </summary>
    internal unsafe static uint PointVectorMaxSize(std.PointVector* self)
    {
        return 536870911u;
    }
    /// <summary>
    /// Like PointVectorAllocator, this reinterprets the vector's address as its allocator without
    /// reading memory.
    /// </summary>
    internal unsafe static std.PlyPointAllocator* PlyPointVectorAllocator(std.PlyPointVector* self)
    {
        return (std.PlyPointAllocator*)self;
    }
    internal unsafe static void PlyPointVectorOrphanRange(std.PlyPointVector* self, PlyPoint* _First, PlyPoint* _Last)
    {
    }
    /// <summary>
    /// Swaps the buffer's get area to a one-byte area that starts at offset 60 of the buffer.
    /// Before swapping, it saves the current area's back and end pointers at offsets 80 and 84 so
    /// that FileBufferResetBack can restore them.
    /// </summary>
    internal unsafe static void FileBufferSetBack(std.FileBuffer* self)
    {
        std.FileBuffer* ptr = (std.FileBuffer*)((nint)self + 60);
        // The save is skipped when the get area already starts at offset 60. Without this check, a
        // second call in a row would overwrite the saved pointers with the one-byte area's own
        // pointers and lose the original area.
        if ((nint)GetBackPosition((std.StreamBuffer*)self) != (nint)ptr)
        {
            *(int*)((nint)self + 80) = (int)GetBackPosition((std.StreamBuffer*)self);
            *(int*)((nint)self + 84) = (int)GetEndPosition((std.StreamBuffer*)self);
        }
        // Back and current both become self plus 60, and the end becomes self plus 61. The get
        // area then holds exactly the single byte at offset 60.
        SetGetArea((std.StreamBuffer*)self, (sbyte*)ptr, (sbyte*)ptr, (sbyte*)((nint)self + 61));
    }
    /// <summary>
    /// Undoes FileBufferSetBack, but only while the get area still starts at offset 60. Otherwise
    /// the area was already replaced, and the saved pointers are left unused.
    /// </summary>
    internal unsafe static void FileBufferResetBack(std.FileBuffer* self)
    {
        if ((nint)GetBackPosition((std.StreamBuffer*)self) == (nint)self + 60)
        {
            int savedFirst = *(int*)((nint)self + 80);
            // The saved back pointer serves as both the start and the current position, so reading
            // resumes at the start of the saved area and runs up to the saved end at offset 84.
            SetGetArea((std.StreamBuffer*)self, savedFirst, savedFirst, *(int*)((nint)self + 84));
        }
    }
    /// <summary>
    /// The converter pointer is kept at offset 56 of the buffer.
    /// </summary>
    internal unsafe static void FileBufferInitConverter(std.FileBuffer* self, std.CodeConvert* _Newcvt)
    {
        // When AlwaysNoConversion reports true for the converter, offset 56 is cleared and
        // InitStreamBuffer is skipped, so no converter is kept.
        if (AlwaysNoConversion((std.codecvt_base*)_Newcvt))
        {
            *(int*)((nint)self + 56) = 0;
            return;
        }
        *(int*)((nint)self + 56) = (int)_Newcvt;
        // InitStreamBuffer is called only after the converter is stored at offset 56.
        InitStreamBuffer((std.StreamBuffer*)self);
    }
    /// <summary>
    /// Reads the int at offset 76 of the buffer. Any nonzero value reports the buffer as open.
    /// </summary>
    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal unsafe static bool FileBufferIsOpen(std.FileBuffer* self)
    {
        return *(int*)((nint)self + 76) != 0;
    }
    /// <summary>
    /// -1 is the end-of-file value. CharTraitsNotEof and CharTraitsToIntType keep their results
    /// apart from it.
    /// </summary>
    internal static int CharTraitsEof()
    {
        return -1;
    }
    /// <summary>
    /// Maps the end-of-file value -1 to 0 and passes every other value through. For example, -1
    /// gives 0 and 65 gives 65, so the result never equals CharTraitsEof.
    /// </summary>
    internal unsafe static int CharTraitsNotEof(int* _Meta)
    {
        int meta = *_Meta;
        if (meta != -1)
            return meta;
        else
            return 0;
    }
    /// <summary>
    /// Compares the two int values the pointers refer to, so two end-of-file values compare equal.
    /// </summary>
    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal unsafe static bool CharTraitsEqualIntType(int* _Left, int* _Right)
    {
        return *_Left == *_Right;
    }
    /// <summary>
    /// Converts through byte so that characters widen as unsigned. The character 0xFF, which is -1
    /// as an sbyte, becomes 255 rather than -1, so no real character matches the end-of-file value
    /// from CharTraitsEof.
    /// </summary>
    internal unsafe static int CharTraitsToIntType(sbyte* _Ch)
    {
        return (byte)(*_Ch);
    }
    /// <summary>
    /// Returns whatever AfxGetStringManager returns on each call, with no caching here.
    /// </summary>
    internal unsafe static ATL.IAtlStringMgr* GetStringManager()
    {
        return AfxGetStringManager();
    }
    /// <summary>
    /// Treats the storage's address as the allocator, in the same way as PointVectorAllocator.
    /// </summary>
    internal unsafe static std.PointAllocator* PointVectorValueAllocator(std.PointVectorValue* self)
    {
        return (std.PointAllocator*)self;
    }
    /// <summary>
    /// Same reinterpretation as PointVectorAllocator, returning the vector's own address as its
    /// allocator.
    /// </summary>
    internal unsafe static std.PointAllocator* PointVectorAllocatorRef(std.PointVector* self)
    {
        return (std.PointAllocator*)self;
    }
    internal unsafe static void PointVectorDestroyRange(std.PointVector* self, tagPOINT* _First, tagPOINT* _Last)
    {
    }
    /// <summary>
    /// Moves the points with UninitializedMovePoints and passes the vector's address as the
    /// allocator. The end pointer that the call returns is not used here.
    /// </summary>
    internal unsafe static void PointVectorMoveRange(std.PointVector* self, tagPOINT* _First, tagPOINT* _Last, tagPOINT* _Dest)
    {
        UninitializedMovePoints(_First, _Last, _Dest, (std.PointAllocator*)self);
    }
    /// <summary>
    /// Returns the same count limit as PointVectorMaxSize. The allocator argument is not read.
    /// </summary>
    internal unsafe static uint PointAllocatorMaxSize(std.PointAllocator* allocator)
    {
        return 536870911u;
    }
    internal unsafe static tagPOINT* PointAllocatorAllocate(std.PointAllocator* allocator, uint _Count)
    {
        // A count above the limit calls ThrowBadArrayNewLength before the multiplication below
        // could overflow a uint.
        if (_Count > 536870911u)
            ThrowBadArrayNewLength();
        // The check above keeps this product within a uint. For example, 10 points need 80 bytes
        // and 600 points need 4800 bytes.
        uint requestBytes = _Count * 8u;
        void* result;
        // Requests of 4096 bytes or more go through AllocateManuallyVectorAligned, and smaller ones
        // go through new.
        if (requestBytes >= 4096u)
        {
            // A request of 600 points asks for 4800 bytes and takes this path, while 10 points ask
            // for 80 bytes and go through new.
            result = AllocateManuallyVectorAligned(requestBytes);
        }
        else
        {
            // A zero count gives zero bytes, so this returns null without calling new.
            if (requestBytes != 0u)
                result = @new(requestBytes);
            else
                result = null;
        }
        return (tagPOINT*)result;
    }
    /// <summary>
    /// Returns the storage's address as its allocator, as PointVectorValueAllocator does.
    /// </summary>
    internal unsafe static std.PointAllocator* PointVectorValueAllocatorRef(std.PointVectorValue* self)
    {
        return (std.PointAllocator*)self;
    }
    /// <summary>
    /// The true_type overload copies with the same UninitializedMovePoints call as
    /// PointVectorMoveRange, so copying and moving do the same byte copy here.
    /// </summary>
    internal unsafe static void PointVectorCopyRange(std.PointVector* self, tagPOINT* _First, tagPOINT* _Last, tagPOINT* _Dest, std.true_type tag)
    {
        UninitializedMovePoints(_First, _Last, _Dest, (std.PointAllocator*)self);
    }
    /// <summary>
    /// Reads the element count at offset 8. The element buffer pointer sits at offset 4, as
    /// BeamArrayElementAt shows.
    /// </summary>
    internal unsafe static int BeamArrayGetSize(BeamArray* self)
    {
        return *(int*)((nint)self + 8);
    }
    internal unsafe static void BeamArrayRemoveAll(BeamArray* self)
    {
        // This resizes the array to 0 through BeamArraySetSize.
        BeamArraySetSize(self, 0, -1);
    }
    /// <summary>
    /// Checks that 0 is at most nIndex and that nIndex is below the count, then returns the buffer
    /// address plus nIndex times 8. With the buffer at 0x2000, index 3 gives 0x2018. A negative or
    /// too large index calls AfxThrowInvalidArgException instead.
    /// </summary>
    internal unsafe static CTrimbleVisionDialog.Beam* BeamArrayElementAt(BeamArray* self, int nIndex)
    {
        if (nIndex >= 0 && nIndex < *(int*)((nint)self + 8))
            return (CTrimbleVisionDialog.Beam*)((nint)(nIndex * 8) + *(int*)((nint)self + 4));
        AfxThrowInvalidArgException();
        return null;
    }
    /// <summary>
    /// Uses the same bounds check and the same 8-byte stride as BeamArrayElementAt.
    /// </summary>
    internal unsafe static CTrimbleVisionDialog.Beam* BeamArrayGetAt(BeamArray* self, int nIndex)
    {
        if (nIndex >= 0 && nIndex < *(int*)((nint)self + 8))
            return (CTrimbleVisionDialog.Beam*)((nint)(nIndex * 8) + *(int*)((nint)self + 4));
        AfxThrowInvalidArgException();
        return null;
    }
    /// <summary>
    /// Appends by growing the array at an index equal to the current count. For example, a
    /// 5-element array gets the new Beam at index 5 and returns 5. The index is read before
    /// BeamArraySetAtGrow changes the count.
    /// </summary>
    internal unsafe static int BeamArrayAdd(BeamArray* self, CTrimbleVisionDialog.Beam* newElement)
    {
        int newIndex = *(int*)((nint)self + 8);
        BeamArraySetAtGrow(self, newIndex, newElement);
        return newIndex;
    }
    /// <summary>
    /// Bit 0 of the int at offset 24 of the archive picks the direction. When it is clear, the
    /// count is written; when it is set, a count is read and the array is resized to it. The buffer
    /// pointer and count at offsets 4 and 8 are read only after that step, so when loading,
    /// SerializeBeamElements sees the resized buffer and the new count.
    /// </summary>
    internal unsafe static void BeamArraySerialize(BeamArray* self, CArchive* archive)
    {
        if ((*(int*)((nint)archive + 24) & 1) == 0)
            CArchive_WriteCount(archive, (uint)(*(int*)((nint)self + 8)));
        else
        {
            uint storedCount = CArchive_ReadCount(archive);
            BeamArraySetSize(self, (int)storedCount, -1);
        }
        SerializeBeamElements(archive, *(int*)((nint)self + 4), *(int*)((nint)self + 8));
    }
    /// <summary>
    /// Reads the element count at offset 8, the same layout that BeamArray uses.
    /// </summary>
    internal unsafe static int CameraIdArrayGetSize(CameraIdArray* self)
    {
        return *(int*)((nint)self + 8);
    }
    /// <summary>
    /// Returns 1 for an empty array and 0 otherwise, as an int rather than a bool.
    /// </summary>
    internal unsafe static int CameraIdArrayIsEmpty(CameraIdArray* self)
    {
        if (*(int*)((nint)self + 8) != 0)
            return 0;
        return 1;
    }
    /// <summary>
    /// Uses the same bounds check as BeamArrayElementAt but with a stride of 4 bytes. Index 3 lands
    /// 12 bytes past the buffer pointer stored at offset 4.
    /// </summary>
    internal unsafe static CTrimbleVisionDialog.CameraId* CameraIdArrayElementAt(CameraIdArray* self, int nIndex)
    {
        if (nIndex >= 0 && nIndex < *(int*)((nint)self + 8))
            return (CTrimbleVisionDialog.CameraId*)((nint)(nIndex * 4) + *(int*)((nint)self + 4));
        AfxThrowInvalidArgException();
        return null;
    }
    /// <summary>
    /// Appends at the current count and returns that index, so an empty array places the first
    /// CameraId at 0.
    /// </summary>
    internal unsafe static int CameraIdArrayAdd(CameraIdArray* self, CTrimbleVisionDialog.CameraId* newElement)
    {
        int newIndex = *(int*)((nint)self + 8);
        CameraIdArraySetAtGrow(self, newIndex, newElement);
        return newIndex;
    }
    internal unsafe static void CameraIdArraySerialize(CameraIdArray* self, CArchive* archive)
    {
        // This follows the same count-then-elements order as BeamArraySerialize, using
        // CameraIdArraySetSize for resizing and SerializeCameraIdElements for the elements.
        if ((*(int*)((nint)archive + 24) & 1) == 0)
            CArchive_WriteCount(archive, (uint)(*(int*)((nint)self + 8)));
        else
        {
            uint storedCount = CArchive_ReadCount(archive);
            CameraIdArraySetSize(self, (int)storedCount, -1);
        }
        SerializeCameraIdElements(archive, *(int*)((nint)self + 4), *(int*)((nint)self + 8));
    }
    /// <summary>
    /// Returns the pointer unchanged, so the value it points to is passed on by address.
    /// </summary>
    internal unsafe static double* ForwardDouble(double* _Arg)
    {
        return _Arg;
    }
    internal unsafe static PlyPoint* PlyPointAddress(PlyPoint* _Ptr)
    {
        return _Ptr;
    }
    /// <summary>
    /// Lays out a PlyPoint with x, y and z as doubles at offsets 0, 8 and 16, and clears the three
    /// bytes at 24 to 26. The allocator argument is not read.
    /// </summary>
    internal unsafe static void ConstructPlyPoint(std.PlyPointAllocator* allocator, PlyPoint* _Ptr, double* x, double* y, double* z)
    {
        // y and z are read before the first store, and x is read in the same statement as that
        // store. The result is therefore correct even if a source pointer refers into the point
        // being written.
        double yValue = *y;
        double zValue = *z;
        *(double*)_Ptr = *x;
        *(double*)((nint)_Ptr + 8) = yValue;
        *(double*)((nint)_Ptr + 16) = zValue;
        *(sbyte*)((nint)_Ptr + 24) = 0;
        *(sbyte*)((nint)_Ptr + 25) = 0;
        *(sbyte*)((nint)_Ptr + 26) = 0;
    }
    internal unsafe static byte* ForwardByte(byte* _Arg)
    {
        return _Arg;
    }
    /// <summary>
    /// Uses the same layout as ConstructPlyPoint, but writes red, green and blue into the bytes at
    /// offsets 24, 25 and 26 instead of clearing them.
    /// </summary>
    internal unsafe static void ConstructColoredPlyPoint(std.PlyPointAllocator* allocator, PlyPoint* _Ptr, double* x, double* y, double* z, byte* red, byte* green, byte* blue)
    {
        // Every input is read into a local before any store to _Ptr, so the stores cannot change a
        // value that has not been read yet.
        byte blueValue = *blue;
        byte greenValue = *green;
        byte redValue = *red;
        double zValue = *z;
        double yValue = *y;
        *(double*)_Ptr = *x;
        *(double*)((nint)_Ptr + 8) = yValue;
        *(double*)((nint)_Ptr + 16) = zValue;
        *(sbyte*)((nint)_Ptr + 24) = (sbyte)redValue;
        *(sbyte*)((nint)_Ptr + 25) = (sbyte)greenValue;
        *(sbyte*)((nint)_Ptr + 26) = (sbyte)blueValue;
    }
    internal unsafe static tagPOINT* PointAddress(tagPOINT* _Ptr)
    {
        return _Ptr;
    }
    internal unsafe static tagPOINT* ForwardPoint(tagPOINT* _Arg)
    {
        return _Arg;
    }
    internal unsafe static tagPOINT* UncheckedPoint(tagPOINT* _Ptr)
    {
        return _Ptr;
    }
    /// <summary>
    /// Zeros the three 32-bit words at offsets 0, 4 and 8 and returns self. The tag argument is not
    /// read.
    /// </summary>
    internal unsafe static std.PointVectorValue* InitPointVectorStorage(std.PointVectorValue* self, std._Zero_then_variadic_args_t tag)
    {
        *(int*)self = 0;
        *(int*)((nint)self + 4) = 0;
        *(int*)((nint)self + 8) = 0;
        return self;
    }
    /// <summary>
    /// Zeros the same three words in a PlyPointVector and returns self.
    /// </summary>
    internal unsafe static std.PlyPointVector* InitPlyPointVectorStorage(std.PlyPointVector* self, std._Zero_then_variadic_args_t tag)
    {
        *(int*)self = 0;
        *(int*)((nint)self + 4) = 0;
        *(int*)((nint)self + 8) = 0;
        return self;
    }
    internal unsafe static void DestroyPlyPointRange(PlyPoint* _First, PlyPoint* _Last, std.PlyPointAllocator* _Al)
    {
    }
    internal unsafe static std.CodeConvert* ForwardConverter(std.CodeConvert* _Val)
    {
        return _Val;
    }
    internal unsafe static std.FileBuffer* ForwardFileBuffer(std.FileBuffer* _Val)
    {
        return _Val;
    }
    internal unsafe static void DestroyPointRange(tagPOINT* _First, tagPOINT* _Last, std.PointAllocator* _Al)
    {
    }
    /// <summary>
    /// Copies the points with CopyMemmovePoints and returns the end of the destination range. For
    /// example, first 0x100 and last 0x128 span 40 bytes, which is 5 points, so the result is _Dest
    /// plus 40.
    /// </summary>
    internal unsafe static tagPOINT* UninitializedMovePoints(tagPOINT* _First, tagPOINT* _Last, tagPOINT* _Dest, std.PointAllocator* _Al)
    {
        CopyMemmovePoints(_First, _Last, _Dest);
        // Shifting right by 3 and multiplying by 8 rounds the byte span down to whole 8-byte
        // points before it is added to _Dest.
        return (tagPOINT*)((((nint)_Last - (nint)_First) >> 3) * 8 + (nint)_Dest);
    }
    /// <summary>
    /// Reads the 32-bit pointer value stored where _It points and returns it as a tagPOINT pointer.
    /// </summary>
    internal unsafe static tagPOINT* UnwrapPointIterator(tagPOINT** _It)
    {
        return (tagPOINT*)*(int*)_It;
    }
    /// <summary>
    /// Copies the word at offset 4 into offset 0 and returns it, so afterwards both words hold the
    /// same pointer.
    /// </summary>
    internal unsafe static tagPOINT* PointBackoutRelease(std.PointBackout* self)
    {
        int lastPoint = *(int*)((nint)self + 4);
        *(int*)self = lastPoint;
        return (tagPOINT*)lastPoint;
    }
    internal unsafe static void PointBackoutDestroy(std.PointBackout* self)
    {
    }
    /// <summary>
    /// Sets both the first and the last word to _Dest, which starts with an empty range, and stores
    /// the allocator pointer at offset 8.
    /// </summary>
    internal unsafe static std.PointBackout* PointBackoutInit(std.PointBackout* self, tagPOINT* _Dest, std.PointAllocator* _Al_)
    {
        *(int*)self = (int)_Dest;
        *(int*)((nint)self + 4) = (int)_Dest;
        *(int*)((nint)self + 8) = (int)_Al_;
        return self;
    }
    /// <summary>
    /// Hands the stored facet pointer to the caller and clears the holder's word. Calling this
    /// again on the same holder returns null.
    /// </summary>
    internal unsafe static std._Facet_base* FacetPointerRelease(std.FacetPointer* self)
    {
        int releasedFacet = *(int*)self;
        *(int*)self = 0;
        return (std._Facet_base*)releasedFacet;
    }
}
