/*
 * Pushes locally recorded employee data changes to a remote HR web service, one employee at a
 * time. ProcessSapWS reads the pending change rows, which must arrive grouped by idEmployees. It
 * folds each row's field name and new value into a set of local accumulators. At the last row of
 * each group it sends up to six update requests (address, bank, fiscal, personal, communication,
 * and one or two document updates through UpdateDocument), filling unchanged parts from the row's
 * current columns. It then resets the accumulators. Each processed change row is deleted
 * afterwards. ProcessSapWSTeste sends one request of each kind with fixed literal values.
 */
using System;
using TalrirelSAP = timetrackService.TalrirelSAP;
using time.track.logic;
using time.track.utils;
using Shared = time.track.utils.Shared;

namespace time.track
{
    partial class timetrackService
    {
        /// <summary>
        /// Processes every pending change row in one pass. The accumulators declared before the
        /// loop carry values across rows of the same employee and are cleared after each employee's
        /// updates are sent.
        /// </summary>
        private void ProcessSapWS()
        {
            try 
            {
                // Each row holds one changed field (name, value, oldValue) plus that employee's
                // current number, address, city, phone, marital status, dependence number,
                // identity document and vigilantNumber columns, which later serve as fallbacks.
                System.Data.DataTable dtEmployeesDataChanged = Logic.DbMethods.getEmployeesDataChanged(true, false, "");

                if (dtEmployeesDataChanged != null && dtEmployeesDataChanged.Rows.Count > 0)
                {
                    // A single proxy instance is reused for every request in this run.
                    TalrirelSAP.ZWS_HR_EMPLOYEE lv_ws_employee = new TalrirelSAP.ZWS_HR_EMPLOYEE();
                    lv_ws_employee.Credentials = new System.Net.NetworkCredential(SapWsLogin, SapWsPassword);
                    // The timeout is in milliseconds, so 3600000 allows each call up to one hour.
                    lv_ws_employee.Timeout = 3600000;

                    //Variables for insert/replace
                    string identityTicketCity = "";
                    string identityTicketDate = "";
                    string emissionDate = "";
                    string numberDoc = "";
                    string numberPassport = "";
                    string email = "";
                    string maritalStatus = "";
                    // -1 marks "number of children not changed"; any value read from a row,
                    // including 0, counts as a change.
                    int numberChilds = -1;
                    string maritalStatusSAP = "";
                    string dependenceNumber = "";
                    string iban = "";
                    string bankl = "";
                    string bankn = "";
                    string bkont = "";
                    string address = "";
                    string city = "";
                    string postalCode = "";
                    string mobilePhone = "";
                    string housePhone = "";

                    // Rows for the same idEmployees must be adjacent. The flush check below
                    // compares only neighbouring rows, so a split group would send two partial
                    // updates for one employee.
                    for (int i = 0; i < dtEmployeesDataChanged.Rows.Count; i++) //for each employee_data_changed
                    {
                        string number = dtEmployeesDataChanged.Rows[i]["number"].ToString();
                        string userName = dtEmployeesDataChanged.Rows[i]["employeeName"].ToString();
                        string name = dtEmployeesDataChanged.Rows[i]["name"].ToString();
                        string value = dtEmployeesDataChanged.Rows[i]["value"].ToString();
                        string oldValue = dtEmployeesDataChanged.Rows[i]["oldValue"].ToString();

                        Shared.Log.Debug((UseCloud ? ClientId : "") + " number: " + number + ", employeeName: " + userName + ", name: " + name + ", value: " + value + ", oldValue: " + oldValue);

                        // Field names not listed here are ignored, but their rows are still
                        // deleted at the end of the iteration.
                        switch (name)
                        {
                            case "address":
                            address = value;
                            break;
                            case "postalCode":
                            postalCode = value;
                            break;
                            case "city":
                            // The value is a city id that is turned into the city name. If no city
                            // matches, city keeps whatever it held before, which is usually an
                            // empty string.
                            System.Data.DataTable dtCity = Logic.DbMethods.getCitiesById(value);
                            if (dtCity != null && dtCity.Rows.Count > 0)
                            {
                                city = dtCity.Rows[0]["name"].ToString();
                            }
                            break;
                            case "personalHousePhone":
                            housePhone = value;
                            break;
                            case "personalMobilePhone":
                            mobilePhone = value;
                            break;
                            case "nib":
                            iban = value;
                            // Needs at least 21 characters. Shorter values keep the IBAN for the
                            // bank request but leave bankl, bankn and bkont empty.
                            if (iban.Length >= 21)
                            {
                                string ibanDigits = iban;
                                // Strips leading characters until exactly 21 remain. Example: a
                                // 25-character value beginning with a two-letter country code and
                                // two check digits loses those 4 characters.
                                while (ibanDigits.Length > 21)
                                {
                                    ibanDigits = ibanDigits.Remove(0,1);
                                }

                                // Splits the 21 characters as 8 + 11 + 2: positions 0 to 7 go to
                                // bankl, 8 to 18 to bankn, and 19 to 20 to bkont.
                                bankl = ibanDigits.Substring(0, 8);
                                bankn = ibanDigits.Substring(8, 11);
                                bkont = ibanDigits.Substring(19, 2);
                            }
                            else
                            {
                                Shared.Log.Debug((UseCloud ? ClientId : "") + " IBAN less than 21, not possible obtain bank data");
                            }
                            break;
                            case "dependenceNumber":
                            dependenceNumber = value;
                            break;
                            case "maritalStatus":
                            // Maps the local code to two outputs: maritalStatus for the
                            // personal-data request and maritalStatusSAP for the fiscal request.
                            // Codes 2 and 3 swap places (2 becomes "3", 3 becomes "2"), 4 becomes
                            // "6", and only code 1 yields "M". Codes outside 0 to 5 leave both
                            // unchanged.
                            switch(value)
                            {
                                case "0":
                                maritalStatus = "0";
                                maritalStatusSAP = "S";
                                break;
                                case "1":
                                maritalStatus = "1";
                                maritalStatusSAP = "M";
                                break;
                                case "2":
                                maritalStatus = "3";
                                maritalStatusSAP = "S";
                                break;
                                case "3":
                                maritalStatus = "2";
                                maritalStatusSAP = "S";
                                break;
                                case "4":
                                maritalStatus = "6";
                                maritalStatusSAP = "S";
                                break;
                                case "5":
                                maritalStatus = "5";
                                maritalStatusSAP = "S";
                                break;
                            }
                            break;
                            case "numberOfChilds":
                            // A non-numeric value throws here, outside the per-update tries. It
                            // reaches the outer catch, ending the run and leaving this row and
                            // later rows undeleted.
                            numberChilds = Convert.ToInt32(value);
                            break;
                            case "personalEmail":
                            email = value;
                            break;
                            case "identityTicket":
                            numberDoc = value;
                            break;
                            case "identityTicketDate":
                            // Parsed with the current culture and stored as yyyy-MM-dd. The same
                            // string is copied into emissionDate.
                            identityTicketDate = Convert.ToDateTime(value).ToString("yyyy-MM-dd");
                            emissionDate = identityTicketDate;
                            break;
                            case "identityTicketCity":
                            System.Data.DataTable dtCitySAP = Logic.DbMethods.getCitiesById(value);
                            if (dtCitySAP != null && dtCitySAP.Rows.Count > 0)
                            {
                                identityTicketCity = dtCitySAP.Rows[0]["name"].ToString();
                            }
                            break;
                            case "passportNumber":
                            numberPassport = value;
                            break;
                        }

                        // Flushes at the last row of a group: either the final row, or a row whose
                        // next neighbour has a different idEmployees. The || short-circuit keeps
                        // Rows[i + 1] from being read past the end. Example: employees A, A, B
                        // flush at i = 1 and at i = 2.
                        if ((i == dtEmployeesDataChanged.Rows.Count - 1) || (dtEmployeesDataChanged.Rows[i]["idEmployees"].ToString() != dtEmployeesDataChanged.Rows[i + 1]["idEmployees"].ToString()))
                        {
                            //update address
                            try
                            {
                                // Sends the address update only if at least one of its five fields
                                // changed. The missing ones are then taken from the current row so
                                // the request carries a full address.
                                if (address != "" || city != "" || postalCode != "" || mobilePhone != "" || housePhone != "")
                                {
                                    if (address == "")
                                    {
                                        address = dtEmployeesDataChanged.Rows[i]["address"].ToString();
                                    }
                                    if (city == "")
                                    {
                                        // The row's city column also holds an id and is looked up
                                        // the same way. If no city matches, the raw id is sent as
                                        // the city.
                                        city = dtEmployeesDataChanged.Rows[i]["city"].ToString();
                                        System.Data.DataTable dtCity = Logic.DbMethods.getCitiesById(city);
                                        if (dtCity != null && dtCity.Rows.Count > 0)
                                        {
                                            city = dtCity.Rows[0]["name"].ToString();
                                        }
                                    }
                                    if (postalCode == "")
                                    {
                                        postalCode = dtEmployeesDataChanged.Rows[i]["postalCode"].ToString();
                                    }
                                    if (mobilePhone == "")
                                    {
                                        mobilePhone = dtEmployeesDataChanged.Rows[i]["personalMobilePhone"].ToString();
                                    }
                                    if (housePhone == "")
                                    {
                                        housePhone = dtEmployeesDataChanged.Rows[i]["personalHousePhone"].ToString();
                                    }

                                    //SAP
                                    TalrirelSAP.ZhrFmUpdateAddressData zhrFmUpdateAddressData = new TalrirelSAP.ZhrFmUpdateAddressData();
                                    zhrFmUpdateAddressData.PPernr = number; //eeid
                                    // The start date is today's date, and the end date is sent
                                    // empty.
                                    zhrFmUpdateAddressData.PBegda = DateTime.Now.ToString("yyyy-MM-dd");
                                    zhrFmUpdateAddressData.PEndda = "";
                                    zhrFmUpdateAddressData.PName2 = "";
                                    zhrFmUpdateAddressData.PStras = address;
                                    zhrFmUpdateAddressData.PLocat = city;
                                    zhrFmUpdateAddressData.PPstlz = postalCode;
                                    zhrFmUpdateAddressData.PLand1 = "PT";
                                    // The mobile phone is sent twice, as PTelnr and as PNum02 with
                                    // type "CELL". The house phone goes in PNum01 with type
                                    // "TEL2".
                                    zhrFmUpdateAddressData.PTelnr = mobilePhone;
                                    zhrFmUpdateAddressData.PCom01 = "TEL2";
                                    zhrFmUpdateAddressData.PNum01 = housePhone;
                                    zhrFmUpdateAddressData.PCom02 = "CELL";
                                    zhrFmUpdateAddressData.PNum02 = mobilePhone;
                                    zhrFmUpdateAddressData.PCom03 = "";
                                    zhrFmUpdateAddressData.PNum03 = "";
                                    TalrirelSAP.ZhrFmUpdateAddressDataResponse zhrFmUpdateAddressDataResp = lv_ws_employee.ZhrFmUpdateAddressData(zhrFmUpdateAddressData);
                                    // A call counts as successful when a response arrives and its
                                    // ObjReturn is null or has an empty Id. The address response
                                    // exposes Id/Message, while the other response types use
                                    // ID/MESSAGE.
                                    if (zhrFmUpdateAddressDataResp != null && (zhrFmUpdateAddressDataResp.ObjReturn == null || zhrFmUpdateAddressDataResp.ObjReturn.Id == ""))
                                    {
                                        Shared.Log.Debug((UseCloud ? ClientId : "") + " Change UPDATE ADDRESS DATA data success");
                                    }
                                    else
                                    {
                                        // Logs the message and the four message variables from
                                        // ObjReturn.
                                        Shared.Log.Error(string.Format("Error UPDATE ADDRESS DATA: \n{0}\n{1}\n{2}\n{3}\n{4}\n ", zhrFmUpdateAddressDataResp.ObjReturn.Message, zhrFmUpdateAddressDataResp.ObjReturn.MessageV1, zhrFmUpdateAddressDataResp.ObjReturn.MessageV2, zhrFmUpdateAddressDataResp.ObjReturn.MessageV3, zhrFmUpdateAddressDataResp.ObjReturn.MessageV4));
                                    }
                                }
                            }
                            catch(Exception ex)
                            {
                                Shared.Log.Error((UseCloud ? ClientId : "") + " Error update address data: " + ex.Message, ex);
                            }
                            //update bank data
                            try
                            {
                                // Triggered only by a changed "nib" field. The split parts come
                                // from the parse above and may be empty strings.
                                if (iban != "")
                                {
                                    TalrirelSAP.ZhrFmUpdateBankData zhrFmUpdateBankData = new TalrirelSAP.ZhrFmUpdateBankData();
                                    zhrFmUpdateBankData.PBankl = bankl;
                                    zhrFmUpdateBankData.PBankn = bankn;
                                    zhrFmUpdateBankData.PBanks = "PT"; //country
                                    zhrFmUpdateBankData.PBegda = DateTime.Now.ToString("yyyy-MM-dd");
                                    zhrFmUpdateBankData.PBkont = bkont;
                                    zhrFmUpdateBankData.PBnksa = "0";
                                    zhrFmUpdateBankData.PEmftx = "";
                                    zhrFmUpdateBankData.PEndda = "";
                                    zhrFmUpdateBankData.PIban = iban;
                                    zhrFmUpdateBankData.PPernr = number; //eeid
                                    // Currency, payment method and purpose are fixed values sent
                                    // unchanged for every employee.
                                    zhrFmUpdateBankData.PWaers = "EUR";
                                    zhrFmUpdateBankData.PZlsch = "P";
                                    zhrFmUpdateBankData.PZweck = "SALA";

                                    TalrirelSAP.ZhrFmUpdateBankDataResponse zhrFmUpdateBankDataResp = lv_ws_employee.ZhrFmUpdateBankData(zhrFmUpdateBankData);
                                    if (zhrFmUpdateBankDataResp != null && (zhrFmUpdateBankDataResp.ObjReturn == null || zhrFmUpdateBankDataResp.ObjReturn.ID == ""))
                                    {
                                        Shared.Log.Debug((UseCloud ? ClientId : "") + " Change UPDATE BANK DATA success");
                                    }
                                    else
                                    {
                                        Shared.Log.Error(string.Format("Error UPDATE BANK DATA: \n{0}\n{1}\n{2}\n{3}\n{4}\n ", zhrFmUpdateBankDataResp.ObjReturn.MESSAGE, zhrFmUpdateBankDataResp.ObjReturn.MESSAGE_V1, zhrFmUpdateBankDataResp.ObjReturn.MESSAGE_V2, zhrFmUpdateBankDataResp.ObjReturn.MESSAGE_V3, zhrFmUpdateBankDataResp.ObjReturn.MESSAGE_V4));
                                    }
                                }
                            }
                            catch (Exception ex)
                            {
                                Shared.Log.Error((UseCloud ? ClientId : "") + " Error update bank data: " + ex.Message, ex);
                            }
                            //update fiscal data
                            try
                            {
                                // Sent when the marital status or the dependence number changed.
                                // Whichever one did not change is filled from the row.
                                if (maritalStatusSAP != "" || dependenceNumber != "")
                                {
                                    if (maritalStatusSAP == "")
                                    {
                                        // Uses the same rule as the switch above: local code "1"
                                        // gives "M" and every other value gives "S".
                                        if(dtEmployeesDataChanged.Rows[i]["maritalStatus"].ToString() == "1")
                                        {
                                            maritalStatusSAP = "M";
                                        }
                                        else
                                        {
                                            maritalStatusSAP = "S";
                                        }
                                    }
                                    if (dependenceNumber == "")
                                    {
                                        dependenceNumber = dtEmployeesDataChanged.Rows[i]["dependenceNumber"].ToString();
                                    }

                                    //update fiscal data
                                    TalrirelSAP.ZhrFmUpdateFiscalData zhrFmUpdateFiscalData = new TalrirelSAP.ZhrFmUpdateFiscalData();
                                    zhrFmUpdateFiscalData.PBegda = DateTime.Now.ToString("yyyy-MM-dd");
                                    zhrFmUpdateFiscalData.PCodrf = ""; //no data
                                    zhrFmUpdateFiscalData.PEndda = "";
                                    zhrFmUpdateFiscalData.PFname = ""; //no data
                                    zhrFmUpdateFiscalData.PHspse = "";//no data
                                    zhrFmUpdateFiscalData.PIncat = ""; //no data
                                    zhrFmUpdateFiscalData.PMstat = maritalStatusSAP;
                                    zhrFmUpdateFiscalData.PNdeph = ""; //no data
                                    zhrFmUpdateFiscalData.PNrdep = dependenceNumber;
                                    zhrFmUpdateFiscalData.PPernr = number; //eeid
                                    zhrFmUpdateFiscalData.PResid = ""; //no data
                                    zhrFmUpdateFiscalData.PWspse = "";//no data

                                    TalrirelSAP.ZhrFmUpdateFiscalDataResponse zhrFmUpdateFiscalDataResp = lv_ws_employee.ZhrFmUpdateFiscalData(zhrFmUpdateFiscalData);
                                    if (zhrFmUpdateFiscalDataResp != null && (zhrFmUpdateFiscalDataResp.ObjReturn == null || zhrFmUpdateFiscalDataResp.ObjReturn.ID == ""))
                                    {
                                        Shared.Log.Debug((UseCloud ? ClientId : "") + " Change UPDATE FISCAL DATA success");
                                    }
                                    else
                                    {
                                        Shared.Log.Error(string.Format("Error UPDATE FISCAL DATA: \n{0}\n{1}\n{2}\n{3}\n{4}\n ", zhrFmUpdateFiscalDataResp.ObjReturn.MESSAGE, zhrFmUpdateFiscalDataResp.ObjReturn.MESSAGE_V1, zhrFmUpdateFiscalDataResp.ObjReturn.MESSAGE_V2, zhrFmUpdateFiscalDataResp.ObjReturn.MESSAGE_V3, zhrFmUpdateFiscalDataResp.ObjReturn.MESSAGE_V4));
                                    }
                                }
                            }
                            catch (Exception ex)
                            {
                                Shared.Log.Error((UseCloud ? ClientId : "") + " Error update fiscal data: " + ex.Message, ex);
                            }
                            //update personal data
                            try
                            {
                                // Sent when the number of children or the marital status changed.
                                // The unchanged one is filled from the row.
                                if (numberChilds != -1 || maritalStatus != "")
                                {
                                    if (numberChilds == -1)
                                    {
                                        // The fallback child count is read from the vigilantNumber
                                        // column. A null or non-numeric value throws and is caught
                                        // by this block's catch, so the personal update is
                                        // skipped.
                                        numberChilds = Convert.ToInt32(dtEmployeesDataChanged.Rows[i]["vigilantNumber"]);
                                    }
                                    if (maritalStatus == "")
                                    {
                                        // Repeats the switch mapping for the stored code. An
                                        // unexpected code leaves maritalStatus empty, and it is
                                        // sent that way.
                                        if (dtEmployeesDataChanged.Rows[i]["maritalStatus"].ToString() == "0")
                                        {
                                            maritalStatus = "0";
                                        }
                                        else if (dtEmployeesDataChanged.Rows[i]["maritalStatus"].ToString() == "1")
                                        {
                                            maritalStatus = "1";
                                        }
                                        else if (dtEmployeesDataChanged.Rows[i]["maritalStatus"].ToString() == "2")
                                        {
                                            maritalStatus = "3";
                                        }
                                        else if (dtEmployeesDataChanged.Rows[i]["maritalStatus"].ToString() == "3")
                                        {
                                            maritalStatus = "2";
                                        }
                                        else if (dtEmployeesDataChanged.Rows[i]["maritalStatus"].ToString() == "4")
                                        {
                                            maritalStatus = "6";
                                        }
                                        else if (dtEmployeesDataChanged.Rows[i]["maritalStatus"].ToString() == "5")
                                        {
                                            maritalStatus = "5";
                                        }
                                    }

                                    //update personal data
                                    TalrirelSAP.ZhrFmUpdatePersonalData zhrFmUpdatePersonalData = new TalrirelSAP.ZhrFmUpdatePersonalData();
                                    zhrFmUpdatePersonalData.PBegda = DateTime.Now.ToString("yyyy-MM-dd");
                                    zhrFmUpdatePersonalData.PChildNr = Convert.ToDecimal(numberChilds);
                                    // Setting the Specified flag makes the XML serializer include
                                    // PChildNr; without it the decimal value would be left out of
                                    // the request.
                                    zhrFmUpdatePersonalData.PChildNrSpecified = true;
                                    zhrFmUpdatePersonalData.PEndda = "";
                                    zhrFmUpdatePersonalData.PMaritalStatus = maritalStatus;
                                    zhrFmUpdatePersonalData.PPernr = number; //eeid


                                    TalrirelSAP.ZhrFmUpdatePersonalDataResponse zhrFmUpdatePersonalDataResp = lv_ws_employee.ZhrFmUpdatePersonalData(zhrFmUpdatePersonalData);
                                    if (zhrFmUpdatePersonalDataResp != null && (zhrFmUpdatePersonalDataResp.ObjReturn == null || zhrFmUpdatePersonalDataResp.ObjReturn.ID == ""))
                                    {
                                        Shared.Log.Debug((UseCloud ? ClientId : "") + " Change UPDATE PERSONAL DATA success");
                                    }
                                    else
                                    {
                                        Shared.Log.Error(string.Format("Error UPDATE PERSONAL DATA: \n{0}\n{1}\n{2}\n{3}\n{4}\n ", zhrFmUpdatePersonalDataResp.ObjReturn.MESSAGE, zhrFmUpdatePersonalDataResp.ObjReturn.MESSAGE_V1, zhrFmUpdatePersonalDataResp.ObjReturn.MESSAGE_V2, zhrFmUpdatePersonalDataResp.ObjReturn.MESSAGE_V3, zhrFmUpdatePersonalDataResp.ObjReturn.MESSAGE_V4));
                                    }
                                }
                            }
                            catch (Exception ex)
                            {
                                Shared.Log.Error((UseCloud ? ClientId : "") + " Error update personal data: " + ex.Message, ex);
                            }
                            //update comm data
                            try
                            {
                                // Triggered only by a changed personalEmail, which is sent as the
                                // long user id with a fixed type code.
                                if (email != "")
                                {
                                    //update comm data
                                    TalrirelSAP.ZhrFmUpdateCommData zhrFmUpdateCommData = new TalrirelSAP.ZhrFmUpdateCommData();
                                    zhrFmUpdateCommData.PBegda = DateTime.Now.ToString("yyyy-MM-dd");
                                    zhrFmUpdateCommData.PEndda = "";
                                    zhrFmUpdateCommData.PPernr = number; //eeid
                                    zhrFmUpdateCommData.PUsrid = "";
                                    zhrFmUpdateCommData.PUsridLong = email;
                                    zhrFmUpdateCommData.PUsrty = "0010";

                                    TalrirelSAP.ZhrFmUpdateCommDataResponse zhrFmUpdateCommDataResp = lv_ws_employee.ZhrFmUpdateCommData(zhrFmUpdateCommData);
                                    if (zhrFmUpdateCommDataResp != null && (zhrFmUpdateCommDataResp.ObjReturn == null || zhrFmUpdateCommDataResp.ObjReturn.ID == ""))
                                    {
                                        Shared.Log.Debug((UseCloud ? ClientId : "") + " Change UPDATE COMM DATA success");
                                    }
                                    else
                                    {
                                        Shared.Log.Error(string.Format("Error UPDATE COMM DATA: \n{0}\n{1}\n{2}\n{3}\n{4}\n ", zhrFmUpdateCommDataResp.ObjReturn.MESSAGE, zhrFmUpdateCommDataResp.ObjReturn.MESSAGE_V1, zhrFmUpdateCommDataResp.ObjReturn.MESSAGE_V2, zhrFmUpdateCommDataResp.ObjReturn.MESSAGE_V3, zhrFmUpdateCommDataResp.ObjReturn.MESSAGE_V4));
                                    }
                                }
                            }
                            catch (Exception ex)
                            {
                                Shared.Log.Error((UseCloud ? ClientId : "") + " Error update comm data: " + ex.Message, ex);
                            }
                            //update document data
                            try
                            {
                                if (numberPassport != "")
                                {
                                    // A passport change sends a document update with code "02",
                                    // using the passport number as the document number.
                                    UpdateDocument(lv_ws_employee, identityTicketCity, identityTicketDate, emissionDate, numberPassport, "02", number, dtEmployeesDataChanged, i);
                                }
                                // A change to the identity document number, date or city sends a
                                // second document update with code "06". One employee can
                                // therefore get two document requests in one flush.
                                if (numberDoc != "" || identityTicketDate != "" || identityTicketCity != "")
                                {
                                    UpdateDocument(lv_ws_employee, identityTicketCity, identityTicketDate, emissionDate, numberDoc, "06", number, dtEmployeesDataChanged, i);
                                }
                            }
                            catch(Exception ex)
                            {
                                Shared.Log.Error((UseCloud ? ClientId : "") + " Error update document: " + ex.Message, ex);
                            }

                            //clear variables
                            identityTicketCity = "";
                            // The reset must happen at every flush. Otherwise the next employee's
                            // requests would reuse this employee's values and trigger updates that
                            // employee never changed.
                            identityTicketDate = "";
                            emissionDate = "";
                            numberDoc = "";
                            numberPassport = "";
                            email = "";
                            maritalStatus = "";
                            numberChilds = -1;
                            maritalStatusSAP = "";
                            dependenceNumber = "";
                            iban = "";
                            bankl = "";
                            bankn = "";
                            bkont = "";
                            address = "";
                            city = "";
                            postalCode = "";
                            mobilePhone = "";
                            housePhone = "";
                        }

                        // Runs for every row that got through the field switch, whatever happened
                        // to the remote updates, so a failed update is logged but its change row
                        // is not kept for a retry.
                        Logic.DbMethods.deleteEmployeesDataChanged(dtEmployeesDataChanged.Rows[i]["idEmployeesDataChanged"].ToString());
                    }
                }
            }
            catch (Exception ex)
            {
                // Catches failures outside the per-update tries, such as the initial query or a
                // conversion error in the field switch, and ends the whole run.
                Shared.Log.Error((UseCloud ? ClientId : "") + " ERROR: " + ex.Message, ex);
            }
        }

        /// <summary>
        /// Sends one document update for employee number. Empty city, date or document number are
        /// filled from row i of the change table. The parameters are strings passed by value, so
        /// these fallbacks do not change the caller's variables, and the second call from
        /// ProcessSapWS still sees the original values.
        /// </summary>
        private void UpdateDocument(TalrirelSAP.ZWS_HR_EMPLOYEE lv_ws_employee, string identityTicketCity, string identityTicketDate, string emissionDate, string numberDoc, string code, string number, System.Data.DataTable dtEmployeesDataChanged, int i)
        {
            //get data
            if (identityTicketCity == "")
            {
                // The stored city is an id that is looked up by name; if no city matches, PAuth1
                // is sent empty.
                System.Data.DataTable dtCitySAP = Logic.DbMethods.getCitiesById(dtEmployeesDataChanged.Rows[i]["identityTicketCity"].ToString());
                if (dtCitySAP != null && dtCitySAP.Rows.Count > 0)
                {
                    identityTicketCity = dtCitySAP.Rows[0]["name"].ToString();
                }
            }
            if (identityTicketDate == "")
            {
                // Throws if the row's date column is null or cannot be converted. The caller's
                // catch then logs it and skips the remaining document update.
                identityTicketDate = Convert.ToDateTime(dtEmployeesDataChanged.Rows[i]["identityTicketDate"]).ToString("yyyy-MM-dd");
            }
            if (numberDoc == "")
            {
                // The fallback always reads the identity document column. For the passport call
                // this column is never used, because the passport number is passed in and is
                // non-empty.
                numberDoc = dtEmployeesDataChanged.Rows[i]["identityTicket"].ToString();
            }

            //update document data
            TalrirelSAP.ZhrFmUpdateDocument zhrFmUpdateDocument = new TalrirelSAP.ZhrFmUpdateDocument();
            zhrFmUpdateDocument.PAuth1 = identityTicketCity; //emission place
            zhrFmUpdateDocument.PBegda = DateTime.Now.ToString("yyyy-MM-dd");
            zhrFmUpdateDocument.PEndda = "";
            zhrFmUpdateDocument.PExpid = identityTicketDate; //expiration date
            zhrFmUpdateDocument.PFpdat = "";
            zhrFmUpdateDocument.PIcnum = numberDoc;
            zhrFmUpdateDocument.PIctyp = code;//Passaporte (02) / Cartão de Cidadão (06)
            zhrFmUpdateDocument.PIscot = "PT";
            zhrFmUpdateDocument.PPernr = number; //eeid

            TalrirelSAP.ZhrFmUpdateDocumentResponse zhrFmUpdateDocumentResp = lv_ws_employee.ZhrFmUpdateDocument(zhrFmUpdateDocument);
            // Uses the same success rule as the other requests: a response with a null ObjReturn
            // or an empty ID.
            if (zhrFmUpdateDocumentResp != null && (zhrFmUpdateDocumentResp.ObjReturn == null || zhrFmUpdateDocumentResp.ObjReturn.ID == ""))
            {
                Shared.Log.Debug((UseCloud ? ClientId : "") + " Change UPDATE Document success");
            }
            else
            {
                Shared.Log.Error(string.Format("Error UPDATE Document: \n{0}\n{1}\n{2}\n{3}\n{4}\n ", zhrFmUpdateDocumentResp.ObjReturn.MESSAGE, zhrFmUpdateDocumentResp.ObjReturn.MESSAGE_V1, zhrFmUpdateDocumentResp.ObjReturn.MESSAGE_V2, zhrFmUpdateDocumentResp.ObjReturn.MESSAGE_V3, zhrFmUpdateDocumentResp.ObjReturn.MESSAGE_V4));
            }
        }

        /// <summary>
        /// Sends one request of each of the six kinds through a new proxy, using fixed literal
        /// values instead of the change table, and logs each outcome. The calls run in sequence
        /// inside one try, so an exception in any of them skips the rest.
        /// </summary>
        private void ProcessSapWSTeste()
        {
            try
            {
                TalrirelSAP.ZWS_HR_EMPLOYEE lv_ws_employee = new TalrirelSAP.ZWS_HR_EMPLOYEE();
                lv_ws_employee.Credentials = new System.Net.NetworkCredential(SapWsLogin, SapWsPassword);
                // Same one-hour timeout and credentials as ProcessSapWS.
                lv_ws_employee.Timeout = 3600000;

                //update address data
                TalrirelSAP.ZhrFmUpdateAddressData zhrFmUpdateAddressData = new TalrirelSAP.ZhrFmUpdateAddressData();
                zhrFmUpdateAddressData.PPernr = "10067"; //eeid
                zhrFmUpdateAddressData.PBegda = "2018-01-01";
                zhrFmUpdateAddressData.PEndda = "";
                zhrFmUpdateAddressData.PName2 = "";
                zhrFmUpdateAddressData.PStras = " Rua Exemplo"; //address
                zhrFmUpdateAddressData.PLocat = "Avenida"; //city
                zhrFmUpdateAddressData.PPstlz = "1000-001"; //postcode
                zhrFmUpdateAddressData.PLand1 = "PT"; //country
                zhrFmUpdateAddressData.PTelnr = "+351200000000"; //mobile phone
                zhrFmUpdateAddressData.PCom01 = "TEL2"; //telephone type
                zhrFmUpdateAddressData.PNum01 = "+351900000000"; //telephone
                zhrFmUpdateAddressData.PCom02 = ""; //mobile phone type
                zhrFmUpdateAddressData.PNum02 = ""; //mobile phone
                zhrFmUpdateAddressData.PCom03 = "";
                zhrFmUpdateAddressData.PNum03 = "";
                // Each response below is judged by the same null-or-empty-ID rule, and every
                // success logs the same generic message.
                TalrirelSAP.ZhrFmUpdateAddressDataResponse zhrFmUpdateAddressDataResp = lv_ws_employee.ZhrFmUpdateAddressData(zhrFmUpdateAddressData);
                if (zhrFmUpdateAddressDataResp != null && (zhrFmUpdateAddressDataResp.ObjReturn == null || zhrFmUpdateAddressDataResp.ObjReturn.Id == ""))
                {
                    Shared.Log.Debug((UseCloud ? ClientId : "") + " Change data success");
                }
                else
                {
                    Shared.Log.Error(string.Format("Error change data in SAP: \n{0}\n{1}\n{2}\n{3}\n{4}\n ", zhrFmUpdateAddressDataResp.ObjReturn.Message, zhrFmUpdateAddressDataResp.ObjReturn.MessageV1, zhrFmUpdateAddressDataResp.ObjReturn.MessageV2, zhrFmUpdateAddressDataResp.ObjReturn.MessageV3, zhrFmUpdateAddressDataResp.ObjReturn.MessageV4));
                }

                //update bank data
                TalrirelSAP.ZhrFmUpdateBankData zhrFmUpdateBankData = new TalrirelSAP.ZhrFmUpdateBankData();
                zhrFmUpdateBankData.PBankl = "00350995"; //entidade / bankl  
                zhrFmUpdateBankData.PBankn = "00666600530";
                zhrFmUpdateBankData.PBanks = "PT"; //country
                zhrFmUpdateBankData.PBegda = ""; //no data
                zhrFmUpdateBankData.PBkont = "19"; //dac / bkont
                zhrFmUpdateBankData.PBnksa = "0";
                zhrFmUpdateBankData.PEmftx = ""; //no data
                zhrFmUpdateBankData.PEndda = ""; //no data
                zhrFmUpdateBankData.PIban = "PT50003509950066660053019"; //iban
                zhrFmUpdateBankData.PPernr = "10067";
                zhrFmUpdateBankData.PWaers = "EUR";
                zhrFmUpdateBankData.PZlsch = "P";
                zhrFmUpdateBankData.PZweck = "SALA";

                TalrirelSAP.ZhrFmUpdateBankDataResponse zhrFmUpdateBankDataResp = lv_ws_employee.ZhrFmUpdateBankData(zhrFmUpdateBankData);
                if (zhrFmUpdateBankDataResp != null && (zhrFmUpdateBankDataResp.ObjReturn == null || zhrFmUpdateBankDataResp.ObjReturn.ID == ""))
                {
                    Shared.Log.Debug((UseCloud ? ClientId : "") + " Change data success");
                }
                else
                {
                    Shared.Log.Error(string.Format("Error change data in SAP: \n{0}\n{1}\n{2}\n{3}\n{4}\n ", zhrFmUpdateBankDataResp.ObjReturn.MESSAGE, zhrFmUpdateBankDataResp.ObjReturn.MESSAGE_V1, zhrFmUpdateBankDataResp.ObjReturn.MESSAGE_V2, zhrFmUpdateBankDataResp.ObjReturn.MESSAGE_V3, zhrFmUpdateBankDataResp.ObjReturn.MESSAGE_V4));
                }

                //update fiscal data
                TalrirelSAP.ZhrFmUpdateFiscalData zhrFmUpdateFiscalData = new TalrirelSAP.ZhrFmUpdateFiscalData();
                zhrFmUpdateFiscalData.PBegda = ""; //no data
                zhrFmUpdateFiscalData.PCodrf = ""; //no data
                zhrFmUpdateFiscalData.PEndda = ""; //no data
                zhrFmUpdateFiscalData.PFname = ""; //no data
                zhrFmUpdateFiscalData.PHspse = "";//no data
                zhrFmUpdateFiscalData.PIncat = ""; //no data
                zhrFmUpdateFiscalData.PMstat = "S";
                zhrFmUpdateFiscalData.PNdeph = ""; //no data
                zhrFmUpdateFiscalData.PNrdep = "7"; //DependenceNumber
                zhrFmUpdateFiscalData.PPernr = "10067";
                zhrFmUpdateFiscalData.PResid = ""; //no data
                zhrFmUpdateFiscalData.PWspse = "";//no data

                TalrirelSAP.ZhrFmUpdateFiscalDataResponse zhrFmUpdateFiscalDataResp = lv_ws_employee.ZhrFmUpdateFiscalData(zhrFmUpdateFiscalData);
                if (zhrFmUpdateFiscalDataResp != null && (zhrFmUpdateFiscalDataResp.ObjReturn == null || zhrFmUpdateFiscalDataResp.ObjReturn.ID == ""))
                {
                    Shared.Log.Debug((UseCloud ? ClientId : "") + " Change data success");
                }
                else
                {
                    Shared.Log.Error(string.Format("Error change data in SAP: \n{0}\n{1}\n{2}\n{3}\n{4}\n ", zhrFmUpdateFiscalDataResp.ObjReturn.MESSAGE, zhrFmUpdateFiscalDataResp.ObjReturn.MESSAGE_V1, zhrFmUpdateFiscalDataResp.ObjReturn.MESSAGE_V2, zhrFmUpdateFiscalDataResp.ObjReturn.MESSAGE_V3, zhrFmUpdateFiscalDataResp.ObjReturn.MESSAGE_V4));
                }

                //update personal data
                TalrirelSAP.ZhrFmUpdatePersonalData zhrFmUpdatePersonalData = new TalrirelSAP.ZhrFmUpdatePersonalData();
                zhrFmUpdatePersonalData.PBegda = "2018-03-23";
                // The Specified flag is set before PChildNr so the value is serialized with the
                // request.
                zhrFmUpdatePersonalData.PChildNrSpecified = true;
                zhrFmUpdatePersonalData.PChildNr = 3; //numberOfChilds
                zhrFmUpdatePersonalData.PEndda = "";
                zhrFmUpdatePersonalData.PMaritalStatus = "3";
                zhrFmUpdatePersonalData.PPernr = "10298";


                TalrirelSAP.ZhrFmUpdatePersonalDataResponse zhrFmUpdatePersonalDataResp = lv_ws_employee.ZhrFmUpdatePersonalData(zhrFmUpdatePersonalData);
                if (zhrFmUpdatePersonalDataResp != null && (zhrFmUpdatePersonalDataResp.ObjReturn == null || zhrFmUpdatePersonalDataResp.ObjReturn.ID == ""))
                {
                    Shared.Log.Debug((UseCloud ? ClientId : "") + " Change data success");
                }
                else
                {
                    Shared.Log.Error(string.Format("Error change data in SAP: \n{0}\n{1}\n{2}\n{3}\n{4}\n ", zhrFmUpdatePersonalDataResp.ObjReturn.MESSAGE, zhrFmUpdatePersonalDataResp.ObjReturn.MESSAGE_V1, zhrFmUpdatePersonalDataResp.ObjReturn.MESSAGE_V2, zhrFmUpdatePersonalDataResp.ObjReturn.MESSAGE_V3, zhrFmUpdatePersonalDataResp.ObjReturn.MESSAGE_V4));
                }

                //update comm data
                TalrirelSAP.ZhrFmUpdateCommData zhrFmUpdateCommData = new TalrirelSAP.ZhrFmUpdateCommData();
                zhrFmUpdateCommData.PBegda = "2018-01-01";
                zhrFmUpdateCommData.PEndda = "9999-12-31";
                zhrFmUpdateCommData.PPernr = "10067";
                zhrFmUpdateCommData.PUsrid = ""; //no data
                zhrFmUpdateCommData.PUsridLong = "someone@example.com" ; //Personal Email
                zhrFmUpdateCommData.PUsrty = "0010";

                TalrirelSAP.ZhrFmUpdateCommDataResponse zhrFmUpdateCommDataResp = lv_ws_employee.ZhrFmUpdateCommData(zhrFmUpdateCommData);
                if (zhrFmUpdateCommDataResp != null && (zhrFmUpdateCommDataResp.ObjReturn == null || zhrFmUpdateCommDataResp.ObjReturn.ID == ""))
                {
                    Shared.Log.Debug((UseCloud ? ClientId : "") + " Change data success");
                }
                else
                {
                    Shared.Log.Error(string.Format("Error change data in SAP: \n{0}\n{1}\n{2}\n{3}\n{4}\n ", zhrFmUpdateCommDataResp.ObjReturn.MESSAGE, zhrFmUpdateCommDataResp.ObjReturn.MESSAGE_V1, zhrFmUpdateCommDataResp.ObjReturn.MESSAGE_V2, zhrFmUpdateCommDataResp.ObjReturn.MESSAGE_V3, zhrFmUpdateCommDataResp.ObjReturn.MESSAGE_V4));
                }

                //update document data
                TalrirelSAP.ZhrFmUpdateDocument zhrFmUpdateDocument = new TalrirelSAP.ZhrFmUpdateDocument();
                zhrFmUpdateDocument.PAuth1 = "Felgueiras"; //identityTicketCity
                zhrFmUpdateDocument.PBegda = "2018-03-21";
                zhrFmUpdateDocument.PEndda = "";
                zhrFmUpdateDocument.PExpid = "2030-03-10"; //identityTicketDate
                zhrFmUpdateDocument.PFpdat = "";
                zhrFmUpdateDocument.PIcnum = "12345678"; //numberDoc
                zhrFmUpdateDocument.PIctyp = "06";//Cartão de Cidadão
                zhrFmUpdateDocument.PIscot = "PT";
                zhrFmUpdateDocument.PPernr = "10298";

                // This is the last request; once it is logged the method returns, and an exception
                // at any step goes to the catch below.
                TalrirelSAP.ZhrFmUpdateDocumentResponse zhrFmUpdateDocumentResp = lv_ws_employee.ZhrFmUpdateDocument(zhrFmUpdateDocument);
                if (zhrFmUpdateDocumentResp != null && (zhrFmUpdateDocumentResp.ObjReturn == null || zhrFmUpdateDocumentResp.ObjReturn.ID == ""))
                {
                    Shared.Log.Debug((UseCloud ? ClientId : "") + " Change data success");
                }
                else
                {
                    Shared.Log.Error(string.Format("Error change data in SAP: \n{0}\n{1}\n{2}\n{3}\n{4}\n ", zhrFmUpdateDocumentResp.ObjReturn.MESSAGE, zhrFmUpdateDocumentResp.ObjReturn.MESSAGE_V1, zhrFmUpdateDocumentResp.ObjReturn.MESSAGE_V2, zhrFmUpdateDocumentResp.ObjReturn.MESSAGE_V3, zhrFmUpdateDocumentResp.ObjReturn.MESSAGE_V4));
                }
            }
            catch(Exception ex)
            {
                Shared.Log.Error((UseCloud ? ClientId : "") + " ERROR: " + ex.Message, ex);
            }
        }
    }
}
