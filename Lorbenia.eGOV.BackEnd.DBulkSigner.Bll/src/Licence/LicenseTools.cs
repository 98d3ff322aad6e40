/*
 * Decides whether a valid licence exists and which tier it grants by building a licence box
 * through LicenseConfiguration and reading the feature numbers of its unexpired licence
 * parameters. ValidateBox is the only place that calls the box, and it turns any exception into a
 * failed check with no parameters. GetLicenseType maps features 8, 2, 1 and 4 to the tiers
 * PREMIUM_EKRCIS, PREMIUM, STANDARD and START. The two ValidateLicense overloads only report
 * whether the box validated, and one of them also warns the user in a message box owned by the
 * given form.
 */
using Lorbenia.Licensing.Client.Dol;
using System;
using System.Collections.Generic;
using System.Linq;
using Lorbenia.Sysfra.FrontEnd.Notification;
using Lorbenia.eGOV.BackEnd.DBulkSigner.Bll.Properties;
using System.Windows.Forms;

namespace Lorbenia.eGOV.BackEnd.DBulkSigner.Bll.Licence
{
    /// <summary>
    /// Nástroje pre prácu s licenciou
    /// Vykonawva konrolu typu licencie eKrs
    /// </summary>
    public static class LicenseTools
    {
        /// <summary>
        /// Metóda pre získanie typu licencie
        /// </summary>
        /// <returns>Informácia či je licencia platná a LicenseType=null ? nemá licenciu. LicenseType != null licencia je platná</returns>
        public static (bool isValid, LicenseType? licenseType) GetLicenseType()
        {
            bool isValid = false;
            LicenseType? licenseType = null;
            // A failed box check returns (false, null) before any tier is examined, so the
            // parameter list is never read in that case.
            if (!ValidateBox(out var licenseParameters))
            {
                // chyba v overení licencie
                return (false, null);
            }
            
            // Tiers are tried in the declaration order of LicenseType, and only a premium result
            // stops the loop, so a tier found later can overwrite an earlier STANDARD or START
            // result.
            foreach (var licenseTypeItem in Enum.GetValues(typeof(LicenseType)))
            {
                // This runs at the top of each pass, so the loop ends on the pass after a premium
                // tier was set.
                if (licenseType == LicenseType.PREMIUM_EKRCIS || licenseType == LicenseType.PREMIUM)
                {
                    // najvyšší typ licencie je zatiaľ type premiova 
                    break;
                }
                
                var licenseTypeItemType = (LicenseType) licenseTypeItem;

                switch (licenseTypeItemType)
                {
                    case LicenseType.PREMIUM_EKRCIS:
                        // Only licences whose expiry is now or later count, and every case repeats
                        // this filter against the current time.
                        var licPremEkrList = licenseParameters.Where(e => e.ExpiryDate >= DateTime.Now).ToList();
                        foreach (var offlineLicenseParameter in licPremEkrList)
                        {
                            var licenseFeatures = new List<int>(offlineLicenseParameter.Features);


                            if (licenseFeatures.Count > 0)
                            {
                                // Feature 8 is the number LicenseConfiguration registers with the
                                // eKrcIS version label.
                                if (licenseFeatures.Contains(8))
                                {
                                    isValid = true;
                                    licenseType = LicenseType.PREMIUM_EKRCIS;
                                    // This break leaves only the inner foreach, and the break
                                    // after the loop leaves the switch.
                                    break;
                                }
                            }
                        }

                        break;
                    case LicenseType.PREMIUM:
                        var licPremList = licenseParameters
                            .Where(e => e.ExpiryDate >= DateTime.Now).ToList();

                        foreach (var offlineLicenseParameter in licPremList)
                        {
                            var licenseFeatures = new List<int>(offlineLicenseParameter.Features);


                            if (licenseFeatures.Contains(2) )
                            {
                                isValid = true;
                                licenseType = LicenseType.PREMIUM;
                                break;
                            }
                            else if (!licenseFeatures.Contains(1) && !licenseFeatures.Contains(2) && !licenseFeatures.Contains(4) )
                            {
                                // This branch is reached when a licence has none of features 1, 2
                                // and 4, so an empty feature list or a list holding only 0, for
                                // example [0], is treated as premium.
                                isValid = true;
                                licenseType = LicenseType.PREMIUM;
                                break;
                            }
                        }

                        break;

                    
                    case LicenseType.STANDARD:
                        var licList = licenseParameters
                            .Where(e => e.ExpiryDate >= DateTime.Now).ToList();

                        foreach (var offlineLicenseParameter in licList)
                        {
                            var licenseFeatures = new List<int>(offlineLicenseParameter.Features);

                            if (licenseFeatures.Count > 0)
                            {
                                // Feature 1 matches the version LicenseConfiguration labels "Ver
                                // 1.0".
                                if (licenseFeatures.Contains(1))
                                {
                                    isValid = true;
                                    licenseType = LicenseType.STANDARD;
                                    break;
                                }
                            }
                        }

                        break;
                    case LicenseType.START:
                        var licStartList = licenseParameters.Where(e => e.ExpiryDate >= DateTime.Now).ToList();
                        foreach (var offlineLicenseParameter in licStartList)
                        {
                            var licenseFeatures = new List<int>(offlineLicenseParameter.Features);


                            if (licenseFeatures.Count > 0)
                            {
                                // Feature 4 matches the version LicenseConfiguration labels
                                // "start".
                                if (licenseFeatures.Contains(4))
                                {
                                    isValid = true;
                                    licenseType = LicenseType.START;
                                    break;
                                }
                            }
                        }

                        break;
                }
            }

            // isValid is true only when a tier was also set, so a box that validates but has no
            // matching unexpired licence still yields (false, null).
            return (isValid, licenseType);
        }

        public static bool ValidateLicense(Form owner)
        {
            if (ValidateBox(out _))
            {
                return true;
            }
            else
            {
                // On failure, an exclamation message is shown with the given form as its owner
                // before returning false.
                Lorbenia.Sysfra.FrontEnd.Notification.Tools.ShowMessage(owner,
                    "Nemáte platnú licenciu na signál!",
                    Lorbenia.Sysfra.FrontEnd.Notification.Tools.MessageType.Exclamation, "Upozornenie!");

                return false;
            }
        }

        /// <summary>
        /// Metóda pre overenie platnosti licencie
        /// </summary>
        public static bool ValidateLicense()
        {
            if (ValidateBox(out _))
            {
                return true;
            }
           
            return false;
        }

        /// <summary>
        /// A licence box that can't be built (under Mono its WPF half fails to load) validates no
        /// licence.
        /// </summary>
        private static bool ValidateBox(out List<LicenseParameters> licenseParameters)
        {
            try
            {
                // A new licence box is built on every call, so each check validates again rather
                // than reusing an earlier result.
                return LicenseConfiguration.GetLicenseBox().ValidateLicense(out licenseParameters, null);
            }
            catch (Exception)
            {
                // The out parameter must be assigned on every path, and setting it here makes any
                // failure to build or query the box look like an invalid licence.
                licenseParameters = null;
                return false;
            }
        }
    }
}
