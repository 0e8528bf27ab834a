/*
 * Builds device connection objects from a device configuration table, runs a periodic service
 * tick, and plays scheduled alarms on devices. ProcessService reloads parameters when the calendar
 * date changes and evaluates alarms. It also starts one background thread for each due cloud
 * service, then starts or supervises a single worker thread that runs the fixed check sequence in
 * ExecuteTasks. m_shutdownEvent is shared between ProcessService and that worker: it is
 * unsignalled while a worker runs and set when the worker ends or is aborted. Alarm playback calls
 * LoadDevices again, so Logic.Parameters.AllDevices is rebuilt from the table before devices are
 * chosen. The static CheckCloud and GetAccounts read a local settings file and an accounts
 * database to list cloud clients.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Net.Mail;
using System.Threading;
using DeviceConnections;
using System.IO;
using time.track.logic;
using time.track.utils;
using Shared = time.track.utils.Shared;

namespace time.track
{
    partial class timetrackService
    {        
        /// <summary>
        /// Rebuilds Logic.Parameters.AllDevices from the Devices table, turning each row into at
        /// most one DeviceConnection chosen by the row's type string. Rows that fail to convert are
        /// logged and skipped, so the resulting list can be shorter than the table.
        /// </summary>
        public void LoadDevices()
        {
            // Each row of this table is read by column name. A row missing a required column
            // throws and is skipped by the per-row catch below.
            DataTable table = Logic.Parameters.AllAuxTab.Devices;
            // The old list is cleared before the reference is replaced. Any code still holding the
            // previous ArrayList therefore sees it empty rather than holding stale connections.
            if (Logic.Parameters.AllDevices != null)
            {
                Logic.Parameters.AllDevices.Clear();
            }
            Logic.Parameters.AllDevices = new ArrayList();
            // Ensures InitSDK runs at most once per call. The first device built by any branch
            // that calls InitSDK triggers it, and later devices of those types skip it, even when
            // they are of a different type.
            bool suprema = false;
            for (int i = 0; i < table.Rows.Count; i++)
            {
                // This try covers the whole row. A conversion failure on any unguarded column
                // drops only this row, and the loop goes on to the next one.
                try
                {
                    DeviceConnection device = null;
                    string deviceId = table.Rows[i]["idDevices"].ToString();
                    // Rows with this one fixed device id are never turned into a device and never
                    // reach AllDevices.
                    if (deviceId == "1b427d1e-48e0-43b4-b960-30020af78eaa")
                    {
                        continue;
                    }
                    string name = table.Rows[i]["name"].ToString();
                    // These conversions have no fallback. Convert.ToBoolean and Convert.ToInt32
                    // throw on DBNull or on text that does not parse, so such a row is logged by
                    // the outer catch and dropped.
                    bool ethernet = Convert.ToBoolean(table.Rows[i]["ethernet"]);
                    int password = Convert.ToInt32(table.Rows[i]["password"]);
                    string ipAddress = table.Rows[i]["ipAddress"].ToString();
                    int port = Convert.ToInt32(table.Rows[i]["port"]);
                    string type = table.Rows[i]["type"].ToString();
                    int number = Convert.ToInt32(table.Rows[i]["number"]);
                    bool enable = Convert.ToBoolean(table.Rows[i]["enable"]);
                    string location = table.Rows[i]["location"].ToString();
                    int gprsPort = Convert.ToInt32(table.Rows[i]["gprsPort"]);
                    bool isGPRS = Convert.ToBoolean(table.Rows[i]["isGPRS"]);
                    int timerInterval = Convert.ToInt32(table.Rows[i]["timerInterval"]);
                    int portNumber = Convert.ToInt32(table.Rows[i]["portNumber"]);
                    string serialNumber = table.Rows[i]["serialNumber"].ToString();
                    string code = table.Rows[i]["code"].ToString();
                    // The timezone is read in its own try so that a bad value is logged and left
                    // at 0, without losing the rest of the row.
                    int deviceTimeZone = 0;
                    int addToDSTime = Convert.ToInt32(table.Rows[i]["valueAddInSummerTime"]);
                    string comLogin = table.Rows[i]["communicationLogin"].ToString();
                    string comPassword = table.Rows[i]["communicationPassword"].ToString();
                    try
                    {
                        deviceTimeZone = Convert.ToInt32(table.Rows[i]["deviceTimeZone"]);
                    }
                    catch (Exception ex)
                    {
                        Shared.Log.Error((UseCloud ? ClientId : "") + " LoadDevices: Error convert timezone to device ", ex);
                    }

                    // Each optional column below is read in its own try with an empty catch. A
                    // missing column or an unconvertible value silently keeps the default: 0 for
                    // the ints, true for isTimeDevice and isAccessDevice, and false for the other
                    // flags.
                    int anvizMode = 0;
                    try
                    {
                        anvizMode = Convert.ToInt32(table.Rows[i]["anvizMode"]);
                    }
                    catch
                    {
                    }
                    int supremaMode = 0;
                    try
                    {
                        supremaMode = Convert.ToInt32(table.Rows[i]["supremaMode"]);
                    }
                    catch
                    {
                    }

                    // The default here is true, not false. A table without this column therefore
                    // treats every device as a time device, and the same applies to access below.
                    bool isTimeDevice = true;
                    try
                    {
                        isTimeDevice = Convert.ToBoolean(table.Rows[i]["isTimeDevice"]);
                    }
                    catch { }
                    bool isAccessDevice = true;
                    try
                    {
                        isAccessDevice = Convert.ToBoolean(table.Rows[i]["isAccessDevice"]);
                    }
                    catch { }
                    bool isAdms = false;
                    try
                    {
                        isAdms = Convert.ToBoolean(table.Rows[i]["isAdms"]);
                    }
                    catch { }
                    bool deleteMovimentsAfterImport = false;
                    try
                    {
                        deleteMovimentsAfterImport = Convert.ToBoolean(table.Rows[i]["deleteMovimentsAfterImport"]);
                    }
                    catch { }
                    bool isIntegrated = false;
                    try
                    {
                        isIntegrated = Convert.ToBoolean(table.Rows[i]["isIntegrated"]);
                    }
                    catch { }
                    bool needCardConversion = false;
                    try
                    {
                        needCardConversion = Convert.ToBoolean(table.Rows[i]["needCardConversion"]);
                    }
                    catch { }
                    bool needSentTwoCards = false;
                    try
                    {
                        needSentTwoCards = Convert.ToBoolean(table.Rows[i]["needSentTwoCards"]);
                    }
                    catch { }

                    int numberToAddTwoCards = 0;
                    try
                    {
                        numberToAddTwoCards = Convert.ToInt32(table.Rows[i]["numberToAddTwoCards"]);
                    }
                    catch { }
                    bool useGroups = false;
                    try
                    {
                        useGroups = Convert.ToBoolean(table.Rows[i]["useGroups"]);
                    }
                    catch { }
                    int addHoursInDaylightSavings = 0;
                    try
                    {
                        addHoursInDaylightSavings = Convert.ToInt32(table.Rows[i]["addHoursInDaylightSavings"]);
                    }
                    catch { }

                    // These two columns are not guarded. If either is absent or null, the row is
                    // dropped even though all earlier fields were read.
                    bool timeAndAccessMovementDefinedInDevice = Convert.ToBoolean(table.Rows[i]["timeAndAccessMovementDefinedInDevice"]);
                    bool exclusiveTaskDevice = Convert.ToBoolean(table.Rows[i]["exclusiveTaskDevice"]);
                    
                    // Dispatches on the type string. Each branch calls a SuportedDevices factory
                    // with the fields that factory needs and then sets Enable explicitly. Every
                    // factory call ends with the same 0 and false arguments.
                    if (type == "2c15c7ac-8fbc-4f47-8f47-c18269bfcf03")
                    {
                        // The factories in this group take isAdms and a null argument, plus
                        // serialNumber as text.
                        device = SuportedDevices.ZkRfidDevice(deviceId, name, location, password, ipAddress, port, enable, number, isTimeDevice, isAccessDevice, isAdms, null, serialNumber, deleteMovimentsAfterImport, isIntegrated, needCardConversion, needSentTwoCards,
                            numberToAddTwoCards, useGroups, addHoursInDaylightSavings, deviceTimeZone, addToDSTime, timeAndAccessMovementDefinedInDevice, exclusiveTaskDevice, 0, false);
                        device.Enable = enable;
                    }
                    else if (type == "bf77c7a5-301c-41d2-bd5f-1ffae2229e33")
                    {
                        device = SuportedDevices.ZkBioDevice(deviceId, name, location, password, ipAddress, port, enable, number, isTimeDevice, isAccessDevice, isAdms, null, serialNumber, deleteMovimentsAfterImport, isIntegrated, needCardConversion, needSentTwoCards,
                            numberToAddTwoCards, useGroups, addHoursInDaylightSavings, deviceTimeZone, addToDSTime, timeAndAccessMovementDefinedInDevice, exclusiveTaskDevice, 0, false);
                        device.Enable = enable;
                    }
                    else if (type == "1425918c-d245-47c5-be23-9cae40e31862")
                    {
                        device = SuportedDevices.ZkBioDevice(deviceId, name, location, password, ipAddress, port, enable, number, isTimeDevice, isAccessDevice, isAdms, null, serialNumber, deleteMovimentsAfterImport, isIntegrated, needCardConversion, needSentTwoCards,
                            numberToAddTwoCards, useGroups, addHoursInDaylightSavings, deviceTimeZone, addToDSTime, timeAndAccessMovementDefinedInDevice, exclusiveTaskDevice, 0, false);
                        device.Enable = enable;
                    }
                    else if (type == "00df803b-453f-489a-a052-68c4a76d2991")
                    {
                        device = SuportedDevices.ZkIClockDevice(deviceId, name, location, password, ipAddress, port, enable, number, isTimeDevice, isAccessDevice, isAdms, null, serialNumber, deleteMovimentsAfterImport, isIntegrated, needCardConversion, needSentTwoCards,
                            numberToAddTwoCards, useGroups, addHoursInDaylightSavings, deviceTimeZone, addToDSTime, timeAndAccessMovementDefinedInDevice, exclusiveTaskDevice, 0, false);
                        device.Enable = enable;
                    }
                    else if (type == "00df803b-453f-489a-a052-68c4a76d2992")
                    {
                        device = SuportedDevices.ZkIClockWorkCodeDevice(deviceId, name, location, password, ipAddress, port, enable, number, isTimeDevice, isAccessDevice, isAdms, null, serialNumber, deleteMovimentsAfterImport, isIntegrated, needCardConversion, needSentTwoCards,
                            numberToAddTwoCards, useGroups, addHoursInDaylightSavings, deviceTimeZone, addToDSTime, timeAndAccessMovementDefinedInDevice, exclusiveTaskDevice, 0, false);
                        device.Enable = enable;
                    }
                    else if (type == "6ad93fd3-90c9-4534-a679-41b10616f713")
                    {
                        device = SuportedDevices.ZkUSBBioDevice(deviceId, name, location, password, ipAddress, port, enable, number, isTimeDevice, isAccessDevice, deleteMovimentsAfterImport, isIntegrated, needCardConversion, needSentTwoCards,
                            numberToAddTwoCards, useGroups, addHoursInDaylightSavings, deviceTimeZone, addToDSTime, timeAndAccessMovementDefinedInDevice, exclusiveTaskDevice, 0, false);
                        device.Enable = enable;
                    }
                    else if (type == "f6af72fb-4bc6-4e94-a056-e1c89efebdfd")
                    {
                        // Passes portNumber rather than port, together with the server address
                        // from ParametersDto.IpServer. Convert.ToInt32(serialNumber) throws on a
                        // non-numeric serial, so such a row is dropped.
                        device = SuportedDevices.AnvizConnector(deviceId, name, location, password, ipAddress, Logic.Parameters.ParametersDto.IpServer, portNumber,
                            Convert.ToInt32(serialNumber), timerInterval, anvizMode, isTimeDevice, isAccessDevice,
                            deleteMovimentsAfterImport, isIntegrated, needCardConversion, needSentTwoCards,
                            numberToAddTwoCards, useGroups, addHoursInDaylightSavings, deviceTimeZone, addToDSTime,
                            timeAndAccessMovementDefinedInDevice, exclusiveTaskDevice, 0, false);
                        device.Enable = enable;
                        // The serial-to-device map is created lazily and is never cleared by
                        // LoadDevices. Entries therefore persist across reloads, and the first
                        // device seen with a given serial keeps the mapping.
                        if (Logic.Parameters.AnvizSerialRelations == null)
                        {
                            Logic.Parameters.AnvizSerialRelations = new Dictionary<string, string>();
                        }
                        if (!Logic.Parameters.AnvizSerialRelations.ContainsKey(serialNumber))
                        {
                            Logic.Parameters.AnvizSerialRelations.Add(serialNumber, deviceId);
                        }
                    }
                    else if (type == "60124f46-0695-47be-a207-6082c344fb71")
                    {
                        // Unlike the previous branch, this one passes the row's number column
                        // where the other passes the converted serial number.
                        device = SuportedDevices.AnvizConnectorT50(deviceId, name, location, password, ipAddress, Logic.Parameters.ParametersDto.IpServer, portNumber, number, timerInterval, anvizMode, isTimeDevice, isAccessDevice,
                            deleteMovimentsAfterImport, isIntegrated, needCardConversion, needSentTwoCards,
                            numberToAddTwoCards, useGroups, addHoursInDaylightSavings, deviceTimeZone, addToDSTime,
                            timeAndAccessMovementDefinedInDevice, exclusiveTaskDevice,  0, false);
                        device.Enable = enable;
                    }
                    else if (type == "b78dd4f5-d508-4f75-ab6d-3b21553ca296")
                    {
                        // This factory receives no address, port or password, only identity and
                        // behaviour flags.
                        device = SuportedDevices.SupremaUSBConnector(deviceId, name, location, isTimeDevice, isAccessDevice, deleteMovimentsAfterImport, isIntegrated, needCardConversion, needSentTwoCards,
                            numberToAddTwoCards, useGroups, addHoursInDaylightSavings, deviceTimeZone, addToDSTime, timeAndAccessMovementDefinedInDevice, exclusiveTaskDevice, 0, false);
                        device.Enable = enable;
                    }
                    else if (type == "0e0d5693-15e4-41fe-8d58-5fce70077ef5")
                    {
                        // Convert.ToUInt32 throws on a negative or non-numeric serial, which drops
                        // the row. Each device of this family gets its own new
                        // SupremaServer.SupremaServer instance.
                        device = SuportedDevices.SupremaConnector(deviceId, name, location, Convert.ToUInt32(serialNumber), ipAddress, port,
                            timerInterval, supremaMode, new SupremaServer.SupremaServer(), isTimeDevice, isAccessDevice,
                            deleteMovimentsAfterImport, isIntegrated, needCardConversion, needSentTwoCards,
                            numberToAddTwoCards, useGroups, addHoursInDaylightSavings, deviceTimeZone, addToDSTime,
                            timeAndAccessMovementDefinedInDevice, exclusiveTaskDevice, 0, false);
                        device.Enable = enable;
                    }
                    else if (type == "4691422f-76b5-423b-a221-bfbc28aa8830")
                    {
                        device = SuportedDevices.SupremaBioLiteConnector(deviceId, name, location, Convert.ToUInt32(serialNumber), ipAddress, port,
                           timerInterval, supremaMode, new SupremaServer.SupremaServer(), isTimeDevice, isAccessDevice,
                            deleteMovimentsAfterImport, isIntegrated, needCardConversion, needSentTwoCards,
                            numberToAddTwoCards, useGroups, addHoursInDaylightSavings, deviceTimeZone, addToDSTime,
                            timeAndAccessMovementDefinedInDevice, exclusiveTaskDevice, 0, false);
                        device.Enable = enable;
                        // The SDK is initialised through whichever device of these types comes
                        // first. For example, a table with two devices of this type calls InitSDK
                        // only on the first one.
                        if (suprema == false)
                        {
                            device.InitSDK();
                            suprema = true;
                        }
                    }
                    else if (type == "0c4a8184-6382-4108-90f6-b7b542dd563d")
                    {
                        // Identified by ipAddress and the row's code column, with no port or
                        // password.
                        device = SuportedDevices.PCConnector(deviceId, name, location, ipAddress, code, isTimeDevice, isAccessDevice,
                            deleteMovimentsAfterImport, isIntegrated, needCardConversion, needSentTwoCards,
                            numberToAddTwoCards, useGroups, addHoursInDaylightSavings, deviceTimeZone, addToDSTime,
                            timeAndAccessMovementDefinedInDevice, exclusiveTaskDevice, 0, false);
                        device.Enable = enable;
                    }
                    else if (type == "d43e88a2-0717-401e-a640-96aa4d337ab8")
                    {
                        device = SuportedDevices.ZkNewDevice(deviceId, name, location, password, ipAddress, port, enable, number, isTimeDevice, isAccessDevice, isAdms, null, serialNumber, deleteMovimentsAfterImport, isIntegrated, needCardConversion, needSentTwoCards,
                            numberToAddTwoCards, useGroups, addHoursInDaylightSavings, deviceTimeZone, addToDSTime, timeAndAccessMovementDefinedInDevice, exclusiveTaskDevice, 0, false);
                        device.Enable = enable;
                    }
                    else if (type == "ff856601-7068-4aaf-b59e-fefa5654e9d3")
                    {
                        device = SuportedDevices.FKT58TConnector(deviceId, name, location, password, ipAddress, port, enable, number, isTimeDevice, isAccessDevice,
                            deleteMovimentsAfterImport, isIntegrated, needCardConversion, needSentTwoCards,
                            numberToAddTwoCards, useGroups, addHoursInDaylightSavings, deviceTimeZone, addToDSTime,
                            timeAndAccessMovementDefinedInDevice, exclusiveTaskDevice, 0, false);
                        device.Enable = enable;
                    }
                    else if (type == "7d2495a1-fa23-40a0-a1f2-5f387ebd768b")
                    {
                        device = SuportedDevices.ZKiFaceConnector(deviceId, name, location, password, ipAddress, port, enable, number, isTimeDevice, isAccessDevice, isAdms, null, serialNumber, deleteMovimentsAfterImport, isIntegrated, needCardConversion, needSentTwoCards,
                            numberToAddTwoCards, useGroups, addHoursInDaylightSavings, deviceTimeZone, addToDSTime, timeAndAccessMovementDefinedInDevice, exclusiveTaskDevice, 0, false);
                        device.Enable = enable;
                    }
                    else if (type == "f34daccb-5441-495d-a9e5-67ad7234d0d5")
                    {
                        // Passes literal true for both time and access, so this type ignores the
                        // isTimeDevice and isAccessDevice columns. Unlike the other branches using
                        // this factory, it does not call InitSDK.
                        device = SuportedDevices.SupremaBioEntryConnector(deviceId, name, location, Convert.ToUInt32(serialNumber), ipAddress, port,
                            timerInterval, supremaMode, new SupremaServer.SupremaServer(), true, true,
                            deleteMovimentsAfterImport, isIntegrated, needCardConversion, needSentTwoCards,
                            numberToAddTwoCards, useGroups, addHoursInDaylightSavings, deviceTimeZone, addToDSTime,
                            timeAndAccessMovementDefinedInDevice, exclusiveTaskDevice, 0, false);
                        device.Enable = enable;
                    }
                    else if (type == "ea4d23bd-b9a6-46c1-ad5e-083a0860bb6a")
                    {
                        device = SuportedDevices.SupremaXpassConnector(deviceId, name, location, Convert.ToUInt32(serialNumber), ipAddress, port,
                            timerInterval, supremaMode, new SupremaServer.SupremaServer(), isTimeDevice, isAccessDevice,
                            deleteMovimentsAfterImport, isIntegrated, needCardConversion, needSentTwoCards,
                            numberToAddTwoCards, useGroups, addHoursInDaylightSavings, deviceTimeZone, addToDSTime,
                            timeAndAccessMovementDefinedInDevice, exclusiveTaskDevice, 0, false);
                        device.Enable = enable;
                        if (suprema == false)
                        {
                            device.InitSDK();
                            suprema = true;
                        }

                    }
                    else if (type == "dfb2ae7d-5e68-4949-80b5-27b790528e3f")
                    {
                        device = SuportedDevices.ZkUSB_v10_Connector(deviceId, name, location, password, ipAddress, port, enable, number, isTimeDevice, isAccessDevice,
                            deleteMovimentsAfterImport, isIntegrated, needCardConversion, needSentTwoCards,
                            numberToAddTwoCards, useGroups, addHoursInDaylightSavings, deviceTimeZone, addToDSTime,
                            timeAndAccessMovementDefinedInDevice, exclusiveTaskDevice, 0, false);
                        device.Enable = enable;
                    }
                    else if (type == "424325e1-33d0-4f6c-b9fb-830f97f8743a")
                    {
                        device = SuportedDevices.MobileConnector(deviceId, name, location, ipAddress, code, isTimeDevice, isAccessDevice,
                            deleteMovimentsAfterImport, isIntegrated, needCardConversion, needSentTwoCards,
                            numberToAddTwoCards, useGroups, addHoursInDaylightSavings, deviceTimeZone, addToDSTime,
                            timeAndAccessMovementDefinedInDevice, exclusiveTaskDevice, 0, false);
                        device.Enable = enable;
                    }
                    else if (type == "c0598826-2bcd-49a3-84e3-e143a55d1c3b")
                    {
                        // Uses the same factory as an earlier branch but honours the row's
                        // time/access flags and takes part in the single InitSDK call.
                        device = SuportedDevices.SupremaBioEntryConnector(deviceId, name, location, Convert.ToUInt32(serialNumber), ipAddress, port,
                            timerInterval, supremaMode, new SupremaServer.SupremaServer(), isTimeDevice, isAccessDevice,
                            deleteMovimentsAfterImport, isIntegrated, needCardConversion, needSentTwoCards,
                            numberToAddTwoCards, useGroups, addHoursInDaylightSavings, deviceTimeZone, addToDSTime,
                            timeAndAccessMovementDefinedInDevice, exclusiveTaskDevice, 0, false);
                        device.Enable = enable;
                        if (suprema == false)
                        {
                            device.InitSDK();
                            suprema = true;
                        }
                    }
                    else if (type == "4ce6cb71-bf6e-4301-b08b-95d424592084")
                    {
                        device = SuportedDevices.SupremaXpassConnector(deviceId, name, location, Convert.ToUInt32(serialNumber), ipAddress, port,
                            timerInterval, supremaMode, new SupremaServer.SupremaServer(), isTimeDevice, isAccessDevice,
                            deleteMovimentsAfterImport, isIntegrated, needCardConversion, needSentTwoCards,
                            numberToAddTwoCards, useGroups, addHoursInDaylightSavings, deviceTimeZone, addToDSTime,
                            timeAndAccessMovementDefinedInDevice, exclusiveTaskDevice, 0, false);
                        device.Enable = enable;
                        if (suprema == false)
                        {
                            device.InitSDK();
                            suprema = true;
                        }
                    }
                    else if (type == "8ee29a9c-3c15-434b-a35b-41405b338530")
                    {
                        device = SuportedDevices.SupremaBiostation2Connector(deviceId, name, location, Convert.ToUInt32(serialNumber), ipAddress, port,
                            timerInterval, supremaMode, new SupremaServer.SupremaServer(), isTimeDevice, isAccessDevice,
                            deleteMovimentsAfterImport, isIntegrated, needCardConversion, needSentTwoCards,
                             numberToAddTwoCards, useGroups, addHoursInDaylightSavings, deviceTimeZone, addToDSTime,
                             timeAndAccessMovementDefinedInDevice, exclusiveTaskDevice, 0, false);
                        device.Enable = enable;
                        if (suprema == false)
                        {
                            device.InitSDK();
                            suprema = true;
                        }
                    }
                    else if (type == "57da021f-b2a9-4104-93c2-f4a38d73524b")
                    {
                        // This factory gets an empty string, false and an extra 0 in place of
                        // serialNumber and other fields that the other device-family factories in
                        // the chain receive.
                        device = SuportedDevices.ZKInBioConnector(deviceId, name, location, password, ipAddress, port, enable, number, "", false, isTimeDevice, isAccessDevice, isAdms, null,
                                deleteMovimentsAfterImport, 0, isIntegrated, needCardConversion, needSentTwoCards,
                                 numberToAddTwoCards, useGroups, addHoursInDaylightSavings, deviceTimeZone, addToDSTime,
                                 timeAndAccessMovementDefinedInDevice, exclusiveTaskDevice, 0, false);
                        device.Enable = enable;
                    }
                    else if (type == "5d317201-bb42-4227-a37d-781d55cb125f")
                    {
                        // Only this branch uses the communication login and password columns.
                        device = SuportedDevices.KMTronicConector(deviceId, name, location, ipAddress, port, enable, comLogin, comPassword, isTimeDevice, isAccessDevice,
                                deleteMovimentsAfterImport, isIntegrated, needCardConversion, needSentTwoCards,
                                 numberToAddTwoCards, useGroups, addHoursInDaylightSavings, deviceTimeZone, addToDSTime,
                                 timeAndAccessMovementDefinedInDevice, exclusiveTaskDevice, 0, false);
                        device.Enable = enable;
                    }
                    else if (type == "784a4bb1-4c4b-43e6-8207-e575c8643e46")
                    {
                        // The extra false argument before isTimeDevice is specific to this
                        // factory.
                        device = SuportedDevices.SupremaFirmware2Connector(deviceId, name, location, Convert.ToUInt32(serialNumber), ipAddress, port,
                            timerInterval, supremaMode, new SupremaServer.SupremaServer(), false, isTimeDevice, isAccessDevice,
                            deleteMovimentsAfterImport, isIntegrated, needCardConversion, needSentTwoCards,
                             numberToAddTwoCards, useGroups, addHoursInDaylightSavings, deviceTimeZone, addToDSTime,
                             timeAndAccessMovementDefinedInDevice, exclusiveTaskDevice, 0, false);
                        device.Enable = enable;
                        if (suprema == false)
                        {
                            device.InitSDK();
                            suprema = true;
                        }
                    }
                    else if (type == "784a4bb1-4c4b-43e6-8207-e575c8643e49")
                    {
                        device = SuportedDevices.ZkUniversalConnector(deviceId, name, location, password, ipAddress, port, enable, number, isTimeDevice, isAccessDevice, isAdms, null, serialNumber, deleteMovimentsAfterImport, isIntegrated, needCardConversion, needSentTwoCards,
                            numberToAddTwoCards, useGroups, addHoursInDaylightSavings, deviceTimeZone, addToDSTime, timeAndAccessMovementDefinedInDevice, exclusiveTaskDevice, 0, false);
                        device.Enable = enable;
                    }
                    else if (type == "8413ca58-45f0-411b-b85b-19c57ab09faf")
                    {
                        device = SuportedDevices.SupremaFaceStationConnector(deviceId, name, location, Convert.ToUInt32(serialNumber), ipAddress, port,
                            timerInterval, supremaMode, new SupremaServer.SupremaServer(), isTimeDevice, isAccessDevice,
                            deleteMovimentsAfterImport, isIntegrated, needCardConversion, needSentTwoCards,
                            numberToAddTwoCards, useGroups, addHoursInDaylightSavings, deviceTimeZone, addToDSTime,
                            timeAndAccessMovementDefinedInDevice, exclusiveTaskDevice, 0, false);
                        device.Enable = enable;
                        if (suprema == false)
                        {
                            device.InitSDK();
                            suprema = true;
                        }
                    }
                    else if (type != "ef7d0dac-8a14-409a-9ea6-55cbafc80aa2"
                        && type != "304014cd-fdd7-4996-ad41-fdcd0e1455f0"
                        && type != "874a4bb1-4c4b-43e6-8207-e575c8643e44"
                        && type != "784a4bb1-4c4b-43e6-8207-e575c8643e54")
                    {
                        Shared.Log.Error((UseCloud ? ClientId : "") + " Parameters LoadDevices -> Unable to identify device type! deviceType : " + type);
                    }
                    // Only a successfully built device is added. Skipped, excluded or unknown rows
                    // leave the list unchanged.
                    if (device != null)
                    {
                        Logic.Parameters.AllDevices.Add(device);
                    }
                }
                catch (Exception ex)
                {
                    // Logs and moves on to the next row, so one bad configuration row does not
                    // stop the others loading.
                    Shared.Log.Error((UseCloud ? ClientId : "") + " DEVICE - ERROR on parameters! ", ex);
                }
            }
            

        }
        /// <summary>
        /// Performs one service tick. It reloads parameters on a date change, plays due alarms,
        /// launches due cloud services on their own threads, and then either starts a new worker
        /// for ExecuteTasks or supervises the one still running. Each stage has its own try, so a
        /// failure in one does not skip the next.
        /// </summary>
        public void ProcessService()
        {
            // Runs LoadParameters whenever the stored date differs from today. For example, the
            // first tick after midnight reloads once, and later ticks that day skip it.
            if (runningDate != DateTime.Now.Date)
            {
                LoadParameters();
                runningDate = DateTime.Now.Date;
            }
            Shared.Log.Debug("CheckChanges begin at " + (UseCloud ? ClientId : ""));
            try
            {
                // Alarm errors are logged here so that service scheduling and the worker thread
                // still run on this tick.
                if (NeedToProcessPlayAlarm)
                {
                    ProcessAlarms();
                }              

            }
            catch (Exception ex)
            {
                Shared.Log.Error((UseCloud ? ClientId : "") + " Error processing alarm: " + ex.Message, ex);
            }         
            
            

            try
            {
                Shared.Log.Debug((UseCloud ? ClientId : "") + " Check services");

                // Each returned row is one scheduled service, keyed by idCloudService.
                DataTable servicesToRun = Logic.DbMethods.GetServicesToRun();
                foreach (DataRow serviceRow in servicesToRun.Rows)
                {
                    string idService = serviceRow["idCloudService"].ToString();
                    // A service whose id is still in RunningServices has a thread in progress, so
                    // it is not started again.
                    if (RunningServices.Contains(idService))
                    {
                        continue;
                    }

                    // A service without a nextRun value is not executed on this tick. Its next run
                    // time is computed from the row's schedule fields and stored, and nothing else
                    // happens.
                    if (string.IsNullOrEmpty(serviceRow["nextRun"].ToString()))
                    {
                        Logic.DbMethods.UpdateServiceNextRun(idService, SharedUtils.GetNextRunDate(Utils.GetBoolFromString(serviceRow["repeat"].ToString(), true), Convert.ToDateTime(serviceRow["date"]), serviceRow["daysToRepeat"].ToString(),
                           serviceRow["time"].ToString(), Utils.GetBoolFromString(serviceRow["repeatTime"].ToString(), true), serviceRow["timeToRepeat"].ToString(), serviceRow["repeatDuration"].ToString(), SharedUtils.GetBool(serviceRow["oneTimePerMonth"], false), SharedUtils.GetInt(serviceRow["dayOfMonth"], 1)));

                    }
                    else
                    {
                        // idService and serviceRow are declared per iteration, so each thread
                        // captures its own row. The thread records the last run before executing,
                        // then stores the next run computed from the same schedule fields.
                        Thread thread = new Thread(() =>
                        {
                            // While the id is in RunningServices, later ticks skip this service.
                            // Removing it at the end allows the next scheduled run.
                            RunningServices.Add(idService);
                            Logic.DbMethods.UpdateServiceLastRun(idService, DateTime.Now);
                            ExecuteServiceTask(serviceRow);
                            Logic.DbMethods.UpdateServiceNextRun(idService, SharedUtils.GetNextRunDate(Utils.GetBoolFromString(serviceRow["repeat"].ToString(), true), Convert.ToDateTime(serviceRow["date"]), serviceRow["daysToRepeat"].ToString(),
                                serviceRow["time"].ToString(), Utils.GetBoolFromString(serviceRow["repeatTime"].ToString(), true), serviceRow["timeToRepeat"].ToString(), serviceRow["repeatDuration"].ToString(), SharedUtils.GetBool(serviceRow["oneTimePerMonth"], false), SharedUtils.GetInt(serviceRow["dayOfMonth"], 1)));
                            RunningServices.Remove(idService);
                        });
                        // A background thread does not keep the process alive on shutdown.
                        thread.IsBackground = true;
                        thread.Start();
                    }

                }
            }
            catch (Exception e)
            {
                Shared.Log.Error((UseCloud ? ClientId : "") + " Error processing if task need to run: " + e.Message, e);
            }

            // WaitOne with a zero timeout tests the event without blocking. Non-null and
            // unsignalled means a worker started earlier has not yet finished.
            if (m_shutdownEvent != null && !m_shutdownEvent.WaitOne(TimeSpan.Zero, true))
            {
                // The Year check ignores an unset start time. With TimeToKillThread 30 and a start
                // at 10:00, this branch fires on the first tick after 10:30, and a value of 0
                // disables it.
                if (threadStarted.Year > 2010 && TimeToKillThread > 0 && threadStarted.AddMinutes(TimeToKillThread) < DateTime.Now)
                {
                    Shared.Log.Debug((UseCloud ? ClientId : "") + " the thread has been running for a long time, forcing thread to terminate");
                    // Gives the worker up to one second to finish on its own before any abort.
                    workerThread.Join(1000);
                    // Without ForceAbort the event stays unsignalled, so every later tick repeats
                    // this join and no new worker starts. With it, setting the event lets the next
                    // tick start a fresh worker.
                    if (ForceAbort)
                    {
                        workerThread.Abort();
                        m_shutdownEvent.Set();
                    }
                }
                else
                {
                    // The worker is still within its time limit, so this tick starts nothing.
                    Shared.Log.Info((UseCloud ? ClientId : "") + " Another thread is running, not check if are task to execute");
                }

            }
            else
            {
                // Reached on the first tick, when the event is null, or after the previous worker
                // signalled. The new event is unsignalled before the thread starts, so the next
                // tick sees it as running.
                m_shutdownEvent = new ManualResetEvent(false);
                workerThread = new Thread(() =>
                {

                    ExecuteTasks();
                });
                
                workerThread.IsBackground = true;
                workerThread.Start();
                // The start time is recorded for the TimeToKillThread comparison above.
                threadStarted = DateTime.Now;
            }
        }

        /// <summary>
        /// Runs the check methods one after another on the worker thread, in this order. Only after
        /// the last one returns does it signal m_shutdownEvent.
        /// </summary>
        private void ExecuteTasks()
        {
            CheckFolderSAP();
            CheckAlerts();
            CheckEmails();
            CheckSMS();
            CheckEmployeesDeleted();
            CheckNotTratedMovements();
            CheckRocaExcel();
            CheckAutomaticInsOuts();
            CheckSapWS();
            CheckNotTratedTaskMovements();            
            CheckAutomaticalyAppovedTaskMovements();
            CheckImportEticadata();
            CheckExportTaksSGM();
            // Signalling the event is what lets ProcessService start the next worker on a later
            // tick.
            m_shutdownEvent.Set();
            Shared.Log.Debug((UseCloud ? ClientId : "") + " End running thread: " + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));
        }

        /// <summary>
        /// Reads AppSettings.txt from the entry assembly's folder, decodes it with Globals.Decode
        /// and splits it on '|'. Field 2 is the accounts connection string and field 3 is the cloud
        /// flag. In cloud mode, each active account becomes a "Account_id|ModuleService" entry in
        /// clients.
        /// </summary>
        public static bool CheckCloud(out List<string> clients)
        {
            clients = new List<string>();
            bool isDbCloud = false;
            try
            {
                string agentPath = Path.GetDirectoryName(System.Reflection.Assembly.GetEntryAssembly().Location);                
                string accountsConnection = "";
                // Without the settings file, the method returns false with an empty client list.
                if (File.Exists(agentPath + "\\AppSettings.txt"))
                {
                    string appsettings = Globals.Decode(File.ReadAllText(agentPath + "\\AppSettings.txt"), agentPath);
                    string[] values = appsettings.Split(new char[] { '|' });
                    // For decoded text "a|b|conn|true", accountsConnection is "conn" and isDbCloud
                    // is true. With only three fields, cloud mode is off.
                    accountsConnection = values.Length > 2 ? values[2] : "";
                    isDbCloud = values.Length > 3 && Convert.ToBoolean(values[3]);
                }



                if (isDbCloud)
                {
                    DataTable dtClients = GetAccounts(accountsConnection);
                    for (int i = 0; i < dtClients.Rows.Count; i++)
                    {
                        // Account id and module are joined with '|'. A caller needs to split on
                        // that character to get them back.
                        clients.Add(dtClients.Rows[i]["Account_id"].ToString() + "|" + dtClients.Rows[i]["ModuleService"].ToString());
                    }
                }
            }
            catch (Exception ex)
            {
                // Any failure reports non-cloud mode. Entries already added to clients before the
                // exception remain in the list.
                isDbCloud = false;
                Shared.Log.Error("", ex);
            }
            return isDbCloud;
        }
        /// <summary>
        /// Returns the rows of active accounts of one fixed account type whose expiration date is
        /// today or later. On a blank connection string, a query error or no matching rows, it
        /// returns an empty DataTable with no columns.
        /// </summary>
        public static DataTable GetAccounts(string connectionString)
        {
            DataTable table = new DataTable();
            string cmdText = "select * from Accounts where state > 0 AND AccountType_id = 'TIMETRACK_CLOUD' AND ExpirationDate >= '{0}' ";
            string sqlCommand;
            var time = DateTime.Now;
            // Truncating to midnight makes the comparison day-based. At 14:30, accounts expiring
            // at 00:00:00 today still match.
            time = time.Date;
            sqlCommand = string.Format(cmdText, time.ToString("yyyy-MM-dd HH:mm:ss"));
            try
            {
                if (connectionString != "")
                {
                    try
                    {
                        DataSet newDs;
                        // The connection is disposed when the using block ends, after the dataset
                        // has been filled.
                        using (System.Data.SqlClient.SqlConnection connection = new System.Data.SqlClient.SqlConnection(connectionString))
                        {
                            newDs = Microsoft.ApplicationBlocks.Data.SqlHelper.ExecuteDataset(connection, CommandType.Text, sqlCommand);
                        }
                        // The new table replaces the empty one only when there is at least one
                        // row.
                        if (newDs != null && newDs.Tables.Count > 0 && newDs.Tables[0].Rows.Count > 0)
                        {
                            table = newDs.Tables[0];
                        }
                    }
                    catch (Exception ex)
                    {
                        // Query errors are logged here and the empty table is returned.
                        Shared.Log.Error("", ex);
                    }
                }

            }
            catch (Exception ex)
            {
                Shared.Log.Error("GetAccounts: " + ex.Message, ex);
            }
            return table;
        }
        /// <summary>
        /// Fetches all alarms with getAllAlarms(false) and tries each active one. ShouldStartAlarm
        /// decides whether today qualifies, and StartAlarm decides whether the current minute
        /// matches. One exception stops the remaining alarms for this tick.
        /// </summary>
        private void ProcessAlarms()
        {

            try
            {
                DataTable table = Logic.DbMethods.getAllAlarms(false);
                if (table == null || table.Rows.Count == 0) return;

                foreach (DataRow row in table.Rows)
                {
                    if (Convert.ToBoolean(row["active"]))
                    {
                        if (ShouldStartAlarm(row)) StartAlarm(row);
                    }
                }
            }
            catch (Exception ex)
            {
                Shared.Log.Error((UseCloud ? ClientId : "") + " timerStartAlarm_Tick error", ex);
            }
        }

        /// <summary>
        /// Repeating alarms match on weekday and one-off alarms match on calendar date. The time of
        /// day is checked later in StartAlarm.
        /// </summary>
        private bool ShouldStartAlarm(DataRow row)
        {
            bool start = false;
            bool repeat = Convert.ToBoolean(row["repeat"]);
            if (repeat)
            {
                string daysToRepeat = row["daysToRepeat"].ToString();
                // DayOfWeek runs from Sunday = 0, so adding 1 gives Sunday = 1 through Saturday =
                // 7. On a Wednesday this is "4", which matches a daysToRepeat of "1,4,6" by
                // substring search.
                string actualDay = ((int)DateTime.Now.DayOfWeek + 1).ToString();
                if (daysToRepeat.Contains(actualDay)) start = true;
            }
            else
            {
                // Only the date part is compared, so any time stored in the date column is
                // ignored.
                DateTime date = Convert.ToDateTime(row["date"]);
                DateTime now = DateTime.Now;
                if (date.Date == now.Date) start = true;
            }
            return start;
        }

        /// <summary>
        /// Fires only when the current hour and minute equal the alarm's "HH:mm" time. Every tick
        /// that falls within that minute plays the alarm again. The targets are either all devices
        /// or those whose id appears in devicesIds.
        /// </summary>
        private void StartAlarm(DataRow row)
        {
            string time = row["time"].ToString();
            int delay = GetDelay(row);
            int relayToPlay = Convert.ToInt32(row["relay"]);
            bool allDevices = Convert.ToBoolean(row["allDevices"]);
            string devicesIds = row["devicesIds"].ToString().ToLower();
            DateTime now = DateTime.Now;

            string[] timeSplit = time.Split(new char[] { ':' });
            // Seconds are fixed at 0. A time string without a ':' leaves timeSplit with one
            // element, so indexing [1] throws and ProcessAlarms's catch ends the pass.
            DateTime alarmTime = new DateTime(now.Year, now.Month, now.Day, Convert.ToInt32(timeSplit[0]), Convert.ToInt32(timeSplit[1]), 0);

            if (alarmTime.Hour == now.Hour && alarmTime.Minute == now.Minute)
            {
                // Rebuilds the device list from the table before iterating, so the devices used
                // are current. This also replaces the shared Logic.Parameters.AllDevices.
                LoadDevices();
                Shared.Log.Debug((UseCloud ? ClientId : "") + " Play Alarm at " + (UseCloud ? ClientId : "") + ": " + alarmTime.ToString("HH:mm:ss"));
                foreach (DeviceConnection dev in Logic.Parameters.AllDevices)
                {
                    // Both sides are lowercased, and the match is a substring search in the
                    // devicesIds text.
                    if (allDevices || devicesIds.Contains(dev.IdDevice.ToLower()))
                    {
                        PlayAlarmOnDevice(dev, delay, relayToPlay);
                    }
                }
            }
        }

        /// <summary>
        /// Returns the secondsToPlay column as the unlock duration. It falls back to 10 when the
        /// column is missing, null or not numeric.
        /// </summary>
        private int GetDelay(DataRow row)
        {
            try
            {
                return Convert.ToInt32(row["secondsToPlay"]);
            }
            catch
            {
                return 10;
            }
        }

        /// <summary>
        /// Only device types accepted by IsSupportedDevice are acted on. The device is connected if
        /// needed, its relay is opened, and the types in IsZkDevice are disconnected afterwards.
        /// Other supported types keep their connection open. Errors are caught per device, so the
        /// other targets still play.
        /// </summary>
        private void PlayAlarmOnDevice(DeviceConnection dev, int delay, int relayToPlay)
        {
            try
            {              
                Shared.Log.Debug((UseCloud ? ClientId : "") + " TimeTrackDeviceType: " + dev.TimeTrackDeviceType.ToString());

                if (IsSupportedDevice(dev))
                {
                    if (!dev.Connected)
                    {
                        dev.ConnectEthernet();
                    }
                    bool unlocked = UnlockDeviceDoor(dev, delay, relayToPlay);
                    Shared.Log.Debug(unlocked ? (UseCloud ? ClientId : "") + " Open relay success" : (UseCloud ? ClientId : "") + " Open relay failed");
                    if (IsZkDevice(dev))
                    {
                        dev.Disconnect();
                    }
                }
                else
                {
                    Shared.Log.Debug((UseCloud ? ClientId : "") + " device not KMTronic!");
                }
            }
            catch (Exception ex)
            {
                Shared.Log.Error((UseCloud ? ClientId : "") + " Error playing alarm on device: " + ex.Message, ex);
            }
        }

        /// <summary>
        /// Supported means the KMTronic type or any of the types listed in IsZkDevice.
        /// </summary>
        private bool IsSupportedDevice(DeviceConnection dev)
        {
            return dev.TimeTrackDeviceType == DeviceConnection.TimeTrackDevicesType.KMTronic ||
                   IsZkDevice(dev);
        }

        /// <summary>
        /// True for exactly six device type values. These are the types PlayAlarmOnDevice
        /// disconnects after unlocking.
        /// </summary>
        private bool IsZkDevice(DeviceConnection dev)
        {
            return dev.TimeTrackDeviceType == DeviceConnection.TimeTrackDevicesType.ZK ||
                   dev.TimeTrackDeviceType == DeviceConnection.TimeTrackDevicesType.ANVIZ ||
                   dev.TimeTrackDeviceType == DeviceConnection.TimeTrackDevicesType.ZKBIO ||
                   dev.TimeTrackDeviceType == DeviceConnection.TimeTrackDevicesType.ANVIZ_LIB ||
                   dev.TimeTrackDeviceType == DeviceConnection.TimeTrackDevicesType.ZKNEW||
                   dev.TimeTrackDeviceType == DeviceConnection.TimeTrackDevicesType.ZKInBioWEB;
        }
        /// <summary>
        /// A relay of 1 or 2 is unlocked directly. Any other value, such as 0 or 3, unlocks relay 1
        /// and then relay 2. Because &amp;&amp; short-circuits, relay 2 is not tried when relay 1
        /// fails, and the result is true only if both succeed.
        /// </summary>
        private bool UnlockDeviceDoor(DeviceConnection dev, int delay, int relayToPlay)
        {
            if (relayToPlay == 1 || relayToPlay == 2)
            {
                return dev.UnlockDoor(delay, relayToPlay);
            }
            else
            {
                return dev.UnlockDoor(delay, 1) && dev.UnlockDoor(delay, 2);
            }
        }
    }
}
