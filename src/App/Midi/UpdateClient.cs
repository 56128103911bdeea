using System;
using System.Net;
using System.IO;
using System.Xml;
using System.Collections.Specialized;
using System.Collections.Generic;
using System.Management;
using System.Text;

namespace App.Midi

{

    /// <summary>

    /// This is an object that can be used to handle the licence of the program and its exchanges with the licensing server.

    /// </summary>

    public class UpdateClient

    {

        private string baseFolder;

        private string productId;

        private string clientVersion;

        private string channel;

        /// <summary>

        /// We're going to store the system ID in this string once it has been calculated.

        /// </summary>

        private static string systemID = "";

        /// <summary>

        /// Define constructor.

        /// </summary>

        /// <param name="_productId">The product key - sent with every request</param>

        /// <param name="_clientVersion">The version of the client software</param>

        /// <param name="_channel">The channel the trial expiry is checked against</param>

        /// <param name="_baseFolder">The folder containing all the app files</param>

        internal UpdateClient(string _productId, string _clientVersion, string _channel, string _baseFolder)

        {

            productId = _productId;

            clientVersion = _clientVersion;

            channel = _channel;

            baseFolder = _baseFolder;

        }

        private static Dictionary<int, ILabelSet> labelSets = new Dictionary<int, ILabelSet>();
        private static object lockObj = new object();

        /// <summary>

        /// This variable returns the path of the local licence file.

        /// </summary>

        private string localUpdateFolderPath
        {
            get { return Path.Combine(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), baseFolder), "updates.xml"); }
        }

        internal string ProductId
        {
            get { return productId; }
        }

        internal string ClientVersion
        {
            get { return clientVersion; }
        }

        internal string Channel
        {
            get { return channel; }
        }

        private int currentLevel
        {
            get { return Consts.currentLevel; }
        }

        /// <summary>
        /// Retrieve (and cache) the set of labels belonging to the given level
        /// </summary>
        private ILabelSet GetLabelSet(int? level)
        {
            if (!level.HasValue)
            {
                level = Consts.defaultLevel;
            }

            ILabelSet labels;
            // A missing level falls back to Consts.defaultLevel above, so the GetValueOrDefault
            // here never supplies 0 by itself; the cache key is always the resolved level.
            labelSets.TryGetValue(level.GetValueOrDefault(), out labels);

            // Levels other than the standard and expired ones leave labels null, and that null is
            // cached too, so later calls return null without retrying and GetEditionLabel then
            // throws.
            if (labels == null)
            {
                if (level == Consts.standardLevel)
                {
                    // The cache is static and not locked, so two instances or threads filling the
                    // same level at once can make Dictionary.Add throw on a duplicate key.
                    labels = new MachineFingerprint();
                }
                else if (level == Consts.expiredLevel)
                {
                    labels = new ExpiredEntry();
                }

                // Store the value for future use
                labelSets.Add(level.GetValueOrDefault(), labels);
            }

            return labels;
        }

        private string GetEditionLabel(int? level)
        {
            return GetLabelSet(level).FifthLabel;
        }

        /// <summary>

        /// This procedure retrieves the system ID. This is the serial number of the "Baseboard" of the system combined
        /// with the machine name. If it can't be found an empty string is returned.

        /// </summary>

        /// <returns></returns>

        private string GetSystemID
        {
            get
            {
                try
                {
                    // The ID is computed once per process and shared by all instances; an empty
                    // result is not cached, so a failed lookup is retried on the next call.
                    if (string.IsNullOrEmpty(systemID))
                    {
                        using (ManagementObjectSearcher searcher = new ManagementObjectSearcher("SELECT SerialNumber FROM Win32_BaseBoard"))
                        {

                            foreach (ManagementObject wmi in searcher.Get())

                            {

                                // Only the first baseboard returned is used. The result has the
                                // form "SERIAL-MACHINENAME-", with the machine name upper-cased
                                // and a trailing dash kept.
                                systemID = string.Concat(wmi.GetPropertyValue("SerialNumber").ToString().Trim(), "-", Environment.MachineName.Trim().ToUpper(), "-");
                                break;

                            }

                        }

                    }

                }

                catch (Exception)

                {

                    // Any WMI failure, including a null SerialNumber, yields an empty ID that is
                    // still sent as the system key.
                    systemID = string.Empty;

                }

                return systemID;
            }
        }

        /// <summary>

        /// This procedure reads in the encrypted licence file and retrieves the data from it.

        /// </summary>

        /// <param name="path"></param>

        /// <returns></returns>

        private LicenseInfo RetrieveLocal(string path)

        {

            LicenseInfo ad = null;

            // The same lock guards every read, write and delete of the licence file; callers
            // already holding it re-enter safely because Monitor locks are reentrant.
            lock (lockObj)
            {

                try
                {

                    using (var reader = File.OpenText(path))

                    {

                        // Read and decrypt the file

                        string content = AesDecryptor.Decrypt(reader.ReadToEnd());

                        ad = new LicenseInfo();

                        // prepare XML Document

                        XmlDocument doc = new XmlDocument();

                        // With no resolver, external entities and DTDs referenced in the decrypted
                        // XML are not fetched.
                        doc.XmlResolver = null;

                        doc.LoadXml(content);

                        // loop round the different nodes

                        foreach (XmlNode nodeRequest in doc.DocumentElement.ChildNodes)

                        {

                            string nValue = nodeRequest.InnerText;

                            string nName = nodeRequest.Name;

                            if (nName == "product")

                            {

                                ad.ProductName = nValue;

                            }

                            else if (nName == "licenseKey")

                            {

                                ad.LicenseKey = nValue;

                            }

                            else if (nName == "edition")

                            {

                                ad.Edition = nValue;

                            }

                            else if (nName == "expiry")

                            {

                                ad.ExpiryText = nValue;

                            }

                            else if (nName == "level")

                            {

                                // An empty level leaves ValidityDays null, which GetLabelSet later
                                // maps to the default level; a non-numeric level makes int.Parse
                                // throw and the whole file counts as unreadable.
                                if (!string.IsNullOrEmpty(nValue))
                                {
                                    ad.ValidityDays = new int?(int.Parse(nValue));
                                }

                            }

                        }

                    }

                }

                catch (Exception)

                {

                    // Any failure here, whether decryption, XML or parsing, is reported as null,
                    // which the caller treats as a corrupt file.
                    ad = null;

                }

            }

            return ad;

        }

        /// <summary>
        /// Retrieve the local licence and determine its state
        /// </summary>
        internal ToggleState TryLoadState(out LicenseInfo ad)
        {
            // Checks run in order and the first match wins, so product or edition mismatch
            // outranks expiry, and expiry outranks a newer edition. Only when none apply does the
            // state stay Valid.
            ToggleState returnedValue = ToggleState.Valid;

            lock (lockObj)
            {
                ad = null;

                try
                {
                    if (!File.Exists(localUpdateFolderPath))
                    {
                        returnedValue = ToggleState.NotActivated;
                    }
                    else
                    {
                        ad = RetrieveLocal(localUpdateFolderPath);

                        if (ad == null)
                        {
                            returnedValue = ToggleState.Corrupt;
                        }
                        else if (ad.ProductName != productId || ad.Edition != GetEditionLabel(ad.ValidityDays))
                        {
                            returnedValue = ToggleState.Mismatch;
                        }
                        else if (!ad.HasLicenseKey && ad.IsExpiredOn(channel))
                        {
                            returnedValue = ToggleState.TrialExpired;
                        }
                        else if (ad.HasLicenseKey && ad.IsExpired)
                        {
                            returnedValue = ToggleState.Expired;
                        }
                        else if (ad.ValidityDays.HasValue && ad.ValidityDays.Value > currentLevel)
                        {
                            returnedValue = ToggleState.NewerEdition;
                        }
                    }
                }
                catch (Exception)
                {
                    returnedValue = ToggleState.Error;
                }

                // A file that can't be read is of no use - remove it
                if (returnedValue == ToggleState.Corrupt)
                {
                    // Only Corrupt deletes the file; Mismatch, expiry and Error leave it in place.
                    // A failed delete here throws out of TryLoadState, because it sits outside the
                    // try.
                    File.Delete(localUpdateFolderPath);
                }
            }

            return returnedValue;
        }

        internal Option41 Synchronize()
        {
            LicenseInfo ad;
            return Synchronize(out ad);
        }

        /// <summary>
        /// Confirm the local licence with the licensing server
        /// </summary>
        internal Option41 Synchronize(out LicenseInfo ad)
        {
            Option41 returnedValue = Option41.Skipped;

            // Only a Valid licence is sent; every other state returns Skipped without contacting
            // the server.
            if (TryLoadState(out ad) == ToggleState.Valid)
            {
                try
                {
                    string requestString = "https://licensing.example/api/synchronize";
                    WebClient wc = new WebClient();

                    // The protocol setting is process-wide, so it affects every other connection
                    // made by the application.
                    ServicePointManager.SecurityProtocol = AppRuntime.SecurityProtocol;

                    // Create the relevant arguments
                    NameValueCollection requestData = new NameValueCollection();
                    requestData.Add("appkey", productId);                               // Send the key for the application
                    requestData.Add("licenseKey", ad.LicenseKey);                       // Send the licence key
                    requestData.Add("edition", GetEditionLabel(ad.ValidityDays));       // Send the edition
                    requestData.Add("level", currentLevel.ToString());                  // Send the level of this client
                    requestData.Add("softwareVersion", clientVersion);                  // Send the software version

                    // make the request
                    wc.UploadValues(requestString, "POST", requestData);

                    returnedValue = Option41.Success;
                }
                catch (WebException ex)
                {
                    // The server refused the licence - remove it
                    if (ex.Response != null && (((HttpWebResponse)ex.Response).StatusCode == HttpStatusCode.Forbidden || ((HttpWebResponse)ex.Response).StatusCode == HttpStatusCode.NotFound))
                    {
                        ResetState();
                        returnedValue = Option41.Revoked;
                    }
                    else
                    {
                        returnedValue = Option41.Offline;
                    }
                }
                catch (Exception)
                {
                    // This covers failures other than WebException, such as a null licence key.
                    returnedValue = Option41.Failed;
                }
            }

            return returnedValue;
        }

        /// <summary>
        /// Remove the local licence file
        /// </summary>
        internal void ResetState()
        {
            try
            {
                lock (lockObj)
                {
                    File.Delete(localUpdateFolderPath);
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Send the licence key to the licensing server and store the licence it returns
        /// </summary>
        internal void UploadReport(string licenseKey)
        {
            string requestString = "https://licensing.example/api/activate";
            WebClient wc = new WebClient();

            ServicePointManager.SecurityProtocol = AppRuntime.SecurityProtocol;

            // Create the relevant arguments
            NameValueCollection requestData = new NameValueCollection();
            requestData.Add("appkey", productId);                                   // Send the key for the application
            requestData.Add("licenseKey", licenseKey);                              // Send the licence key
            requestData.Add("edition", GetEditionLabel(new int?(currentLevel)));    // Send the edition
            requestData.Add("level", currentLevel.ToString());                      // Send the level of this client
            requestData.Add("softwareVersion", clientVersion);                      // Send the software version

            // make the request
            byte[] bResponse = wc.UploadValues(requestString, "POST", requestData);

            // Store the content
            string content = Encoding.ASCII.GetString(bResponse);

            // The server response is written as received, assumed already encrypted in the format
            // RetrieveLocal decrypts; it is decoded as ASCII, so non-ASCII bytes become '?'.
            lock (lockObj)
            {
                // Any network or HTTP error throws before this point, so an existing licence is
                // replaced only after a successful answer.
                if (File.Exists(localUpdateFolderPath))
                {
                    File.Delete(localUpdateFolderPath);
                }

                // Get the local folder and check it exists (if not, create it)
                string folderPath = Path.GetDirectoryName(localUpdateFolderPath);
                if (!Directory.Exists(folderPath))
                {
                    Directory.CreateDirectory(folderPath);
                }

                File.WriteAllText(localUpdateFolderPath, content);

                AppRuntime.Settings.IsActivated = true;
                AppRuntime.Settings.SaveSettings();
            }
        }

        /// <summary>
        /// Tell the licensing server that the licence is released and remove it locally
        /// </summary>
        internal void SendStatusReport()
        {
            LicenseInfo ad;

            // Deactivation happens only for a Valid licence; network errors propagate to the
            // caller and the local file is kept, because it is deleted only after the request
            // succeeds.
            if (TryLoadState(out ad) == ToggleState.Valid)
            {
                string requestString = "https://licensing.example/api/deactivate";
                WebClient wc = new WebClient();

                ServicePointManager.SecurityProtocol = AppRuntime.SecurityProtocol;

                // Create the relevant arguments
                NameValueCollection requestData = new NameValueCollection();
                requestData.Add("licenseKey", ad.LicenseKey);                       // Send the licence key
                requestData.Add("edition", GetEditionLabel(ad.ValidityDays));       // Send the edition

                // make the request
                wc.UploadValues(requestString, "POST", requestData);

                lock (lockObj)
                {
                    File.Delete(localUpdateFolderPath);
                }
            }
        }

        /// <summary>
        /// Exchange data with the licensing server and return its answer (null if none)
        /// </summary>
        internal string ExchangeData(ChargeLevel chargeLevel)
        {
            LicenseInfo ad = null;
            string returnedValue = null;

            try
            {
                // The state result is ignored: any licence that could be read is used, even if
                // expired or mismatched, and a missing or unreadable one falls back to this
                // client's level.
                TryLoadState(out ad);

                ILabelSet labels;
                if (ad != null)
                {
                    labels = GetLabelSet(ad.ValidityDays);
                }
                else
                {
                    labels = GetLabelSet(new int?(currentLevel));
                }

                string requestString = "https://licensing.example/api/exchange";
                WebClient wc = new WebClient();

                ServicePointManager.SecurityProtocol = AppRuntime.SecurityProtocol;

                // Create the relevant arguments
                NameValueCollection requestData = new NameValueCollection();
                requestData.Add("chargeLevel", ((int)chargeLevel).ToString());
                requestData.Add("appkey", productId);                               // Send the key for the application
                requestData.Add("softwareVersion", clientVersion);                  // Send the software version
                requestData.Add("edition", labels.FifthLabel);
                requestData.Add("firstLabel", labels.FirstLabel);
                requestData.Add("secondLabel", labels.SecondLabel);
                requestData.Add("fourthLabel", labels.FourthLabel);
                requestData.Add("thirdLabel", labels.ThirdLabel);
                // An empty string, not null, is sent when there is no licence, so the field is
                // always present.
                requestData.Add("licenseKey", ad != null ? ad.LicenseKey : "");    // Send the licence key (if any)
                requestData.Add("systemkey", GetSystemID);                          // System key

                // make the request
                byte[] bResponse = wc.UploadValues(requestString, "POST", requestData);

                // Any failure above is swallowed and null is returned, but the exchange time below
                // is still recorded.
                returnedValue = Encoding.ASCII.GetString(bResponse);
            }
            catch (Exception)
            {
            }

            try
            {
                // Record the time of the exchange
                DateTime now = DateTime.Now;
                DateTime lastExchange = AppRuntime.Settings.LastModified;
                // The time only moves forward, so a clock set back does not lower the stored
                // value.
                if (now > lastExchange)
                {
                    AppRuntime.Settings.LastModified = now;
                    AppRuntime.Settings.SaveSettings();
                }
            }
            catch (Exception)
            {
            }

            return returnedValue;
        }
    }

}
