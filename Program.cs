using System;
using Trimble.Ssi.Connection;

/// <summary>
/// Plays the native side's part: lays out the application object, its document and the main
/// receiver info in native memory, then connects the main instrument through CTrimbleSensor and
/// shows what the program's window received.
/// </summary>
internal static class Program
{
    // The program's own message for instrument notifications (WM_USER + 100).
    private const uint InstrumentMessage = 0x0400 + 100;

    private static unsafe int Main()
    {
        // As the C runtime's start-up does: the module's globals are made, and their destructors
        // registered for the exit.
        Module1.InitializeBitmapRegistry();
        Module1.RegisterBitmapRegistryExit();

        // The application object holds its document at +0xBAC; the main receiver info is embedded
        // in the document at +0xB90, the localisation one at +0x38E8.
        byte* app = (byte*)Module1.@new(0xC00);
        byte* doc = (byte*)Module1.@new(0x5000);
        *(int*)(app + 0xBAC) = (int)doc;
        // As CWinApp's constructor does, the module state learns the application object.
        *(int*)((byte*)Module1.AfxGetModuleState() + 4) = (int)app;

        int mainWindow = Module1.CreateWindowExA(0, "Main", "Main window", 0x10000000u, 0, 0, 800, 600, 0, 0, 0, 0);
        CRecepThreadInfo* recepInfo = (CRecepThreadInfo*)(doc + 0xB90);
        *(int*)((byte*)recepInfo + 0x1128) = mainWindow;
        *(int*)((byte*)recepInfo + 0x1358) = (int)InstrumentMessage;

        var instrument = new SimulatedInstrument();
        var sensor = new CTrimbleSensor();
        sensor.m_sensor = instrument;
        sensor.SetRecepThreadInfo(recepInfo);
        instrument.ConnectionStateChanged += CTrimbleSensor.OnMainConnectionStateChanged;

        instrument.Connect();

        Console.WriteLine("Messages posted to the program's window:");
        PrintNotifications(mainWindow);
        short state = *(short*)((byte*)recepInfo + 0x1448);
        Console.WriteLine("Receiver info connection state (+0x1448): {0} ({1})", state, (ConnectionState)state);

        // Once connected, the instrument sends one position: it goes into the receiver info's
        // visee, and the window is told with wParam 5.
        instrument.NewPositioningObservations += CTrimbleSensor.OnMainNewPositioningObservations;
        instrument.X = 2600123.456;
        instrument.Y = 1200456.789;
        instrument.Z = 432.10;
        instrument.HorizontalPrecision = 0.012;
        instrument.VerticalPrecision = 0.020;
        instrument.SendPosition();

        PrintNotifications(mainWindow);
        CVisee* visee = Module1.CRecepThreadInfo_GetVisee(recepInfo);
        double* coordinates = Module1.CVisee_GetCoordinates(visee);
        Console.WriteLine("Received position in the visee (+0x1458): {0:F3} {1:F3} {2:F3}, valid {3}",
                          coordinates[0], coordinates[1], coordinates[2], Module1.CVisee_IsValid(visee));
        return 0;
    }

    private static void PrintNotifications(int window)
    {
        while (Module1.PeekMessageA(out WindowMessage message, window))
        {
            if (message.Message == InstrumentMessage)
                Console.WriteLine("  instrument notification, wParam {0} ({1})", message.WParam, NotificationName(message.WParam));
        }
    }

    // The wParam table of CTrimbleSensor's notifications.
    private static string NotificationName(uint wParam)
    {
        switch (wParam)
        {
            case 0: return "Connected";
            case 1: return "Disconnected";
            case 2: return "Disconnecting";
            case 3: return "Connecting";
            case 4: return "Busy";
            case 5: return "new position";
            default: return "other";
        }
    }
}
