/*
 * Builds one UPS ship request from Advantage database tables in a transfer folder, sends it
 * through the generated ShipService web-service proxy, and writes the reply back into export
 * tables and files. The constructor drives the whole run: it opens the tables, and GetRequest,
 * GetShipmentType, GetLabel and, when asked, GetReceipt fill the request from the current header
 * row. GetShipmentType calls getShipmentServiceOptions when any of its trigger columns is set.
 * Product rows feed the international forms and package rows feed the packages, each read from the
 * top of its table. The request and the reply are saved as XML files, and labels and documents in
 * the reply are decoded from Base64 into files named after tracking or shipment numbers. Any
 * failure during the call or the export becomes an ERRMESS row in the export table.
 */
using System;
using System.Collections.Generic;
using CyvavoLib;
using UpsService.ShipWebReference;
using System.Net;
using System.Xml;
using System.Xml.Serialization;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Data.Common;
using System.Web.Services.Protocols;
using Advantage.Data.Provider;

namespace UpsService.Ship
{
    /// <summary>
    /// Has no fields. The table handles, the connection and the web-service proxy live only inside
    /// the constructor, so creating an instance performs one complete send and the object holds
    /// nothing afterwards. The private builders only read from the table handles passed to them and
    /// return new request objects, so they can be called in any order once the header cursor is
    /// positioned.
    /// </summary>
    class ShipService
    {
        #region getShipmentServiceOptions (IF Forms -> Pre Alert)
        /// <summary>
        /// Returns the shipment-level service options built from the current header row, plus the
        /// product table when international forms are requested. Each top-level block is gated by
        /// its own trigger column; a blank trigger leaves that member null, so it is left out of
        /// the request. GetShipmentType calls this only after checking the same seventeen trigger
        /// columns, so on that path at least one block is always set. The second table is only
        /// touched inside the international forms block.
        /// </summary>
        private ShipmentTypeShipmentServiceOptions getShipmentServiceOptions(AdsDbServer dbImport, AdsDbServer dbImportProduct)
        {
            ShipmentTypeShipmentServiceOptions eComponent = new ShipmentTypeShipmentServiceOptions();

            // Saturday Delivery
            if (!dbImport.FieldGetStringTrim("SMPFSDI").Equals(string.Empty))
            {
                // Indicator members are switched on by assigning an empty string rather than a
                // value: the XML serializer writes an empty element for an empty string and omits
                // the element for null. Any non-blank value in the flag column, for example X or
                // 1, has the same effect, because only blankness is tested.
                eComponent.SaturdayDeliveryIndicator = "";
            }

            // COD
            if (!dbImport.FieldGetStringTrim("SMPFCOFC").Equals(string.Empty))
            {
                // COD is sent when a COD funds code is given. Its amount is read from the same
                // fields (SMPFILCC, SMPFILMV) as InvoiceLineTotal in GetShipmentType.
                CODType eCOD = new CODType();
                CurrencyMonetaryType eCODAmount = new CurrencyMonetaryType();
                eCODAmount.CurrencyCode = dbImport.FieldGetStringTrim("SMPFILCC");
                eCODAmount.MonetaryValue = dbImport.FieldGetStringTrim("SMPFILMV");
                eCOD.CODAmount = eCODAmount;
                // The funds code is the trigger column itself, so it is never blank here, while
                // the currency and amount columns are copied even when blank.
                eCOD.CODFundsCode = dbImport.FieldGetStringTrim("SMPFCOFC");
                eComponent.COD = eCOD;
            }

            // IF Forms - Notifictaion
            if (!dbImport.FieldGetStringTrim("SMPFNONC").Equals(string.Empty))
            {
                // The request type allows a list of notifications, but only one is built, with a
                // single e-mail address. All e-mail detail columns are copied as read, blank ones
                // included, and a blank one becomes an empty element.
                NotificationType[] eNotifications = new NotificationType[1];
                NotificationType eNotification = new NotificationType();
                eNotification.NotificationCode = dbImport.FieldGetStringTrim("SMPFNONC");
                EmailDetailsType eEMail = new EmailDetailsType();
                string[] eEMailAddresses = { dbImport.FieldGetStringTrim("SMPFNOEMAD") };
                eEMail.EMailAddress = eEMailAddresses;
                eEMail.UndeliverableEMailAddress = dbImport.FieldGetStringTrim("SMPFNOEMUE");
                eEMail.FromEMailAddress = dbImport.FieldGetStringTrim("SMPFNOEMFE");
                eEMail.FromName = dbImport.FieldGetStringTrim("SMPFNOEMFN");
                eEMail.Memo = dbImport.FieldGetStringTrim("SMPFNOEMME");
                eEMail.Subject = dbImport.FieldGetStringTrim("SMPFNOEMSU");
                eEMail.SubjectCode = dbImport.FieldGetStringTrim("SMPFNOEMSC");
                eNotification.EMail = eEMail;
                eNotifications[0] = eNotification;
                eComponent.Notification = eNotifications;
            }

            // IF Forms - Label Direct Delivery to E-Mail
            if (!dbImport.FieldGetStringTrim("SMPFLDEMAD").Equals(string.Empty))
            {
                // Sends the label to an e-mail address. The address column is the trigger, and the
                // remaining detail columns (undeliverable address, sender, memo, subject, subject
                // code) are copied without checks.
                LabelDeliveryType eLabelDelivery = new LabelDeliveryType();
                EmailDetailsType eEMail = new EmailDetailsType();
                string[] eEMailAddresses = { dbImport.FieldGetStringTrim("SMPFLDEMAD") };
                eEMail.EMailAddress = eEMailAddresses;
                eEMail.UndeliverableEMailAddress = dbImport.FieldGetStringTrim("SMPFLDEMUE");
                eEMail.FromEMailAddress = dbImport.FieldGetStringTrim("SMPFLDEMFE");
                eEMail.FromName = dbImport.FieldGetStringTrim("SMPFLDEMFN");
                eEMail.Memo = dbImport.FieldGetStringTrim("SMPFLDEMME");
                eEMail.Subject = dbImport.FieldGetStringTrim("SMPFLDEMSU");
                eEMail.SubjectCode = dbImport.FieldGetStringTrim("SMPFLDEMSC");
                eLabelDelivery.EMail = eEMail;

                // The links indicator is only looked at inside the label delivery block, so
                // setting SMPFLDLI without a label e-mail address has no effect on the request.
                if (!dbImport.FieldGetStringTrim("SMPFLDLI").Equals(string.Empty)) 
                {
                    eLabelDelivery.LabelLinksIndicator = "";
                }
                eComponent.LabelDelivery = eLabelDelivery;
            }
            
            // IF Forms - International Forms
            if (!dbImport.FieldGetStringTrim("SMPFIFFT").Equals(string.Empty))
            {
                // International forms take one form type from SMPFIFFT as a single-element array.
                // Everything in this block, including all contacts, charges, the license and the
                // product list, is built only when that column is filled.
                InternationalFormType eIF = new InternationalFormType();
                string[] eFormTypes = { dbImport.FieldGetStringTrim("SMPFIFFT") };
                eIF.FormType = eFormTypes;
                // IF - CN22 Form
                if (!dbImport.FieldGetStringTrim("SMPFIFCNLS").Equals(string.Empty))
                {
                    // CN22 details are built only when the label size is given; prints per page,
                    // print type, CN22 type, other description and fold text are copied as read,
                    // blank or not.
                    CN22FormType eCN22Form = new CN22FormType();
                    eCN22Form.LabelSize = dbImport.FieldGetStringTrim("SMPFIFCNLS");
                    eCN22Form.PrintsPerPage = dbImport.FieldGetStringTrim("SMPFIFCNPP");
                    eCN22Form.LabelPrintType = dbImport.FieldGetStringTrim("SMPFIFCNLP");
                    eCN22Form.CN22Type = dbImport.FieldGetStringTrim("SMPFIFCNCN");
                    eCN22Form.CN22OtherDescription = dbImport.FieldGetStringTrim("SMPFIFCNCO");
                    eCN22Form.FoldHereText = dbImport.FieldGetStringTrim("SMPFIFCNFT");
                    // IF - CN22 Form - Contentenes
                    if (!dbImport.FieldGetStringTrim("SMPFIFCCQ1").Equals(string.Empty))
                    {
                        // Content rows come from columns suffixed 1 to 3. The array always has
                        // three slots and is attached even if fewer rows are used, so unused slots
                        // stay null.
                        CN22ContentType[] eCN22Contents = new CN22ContentType[3];
                        // Example: quantities 2, 0 and 5 fill only slot 0, and slots 1 and 2 stay
                        // null even though row 3 has a quantity. int.Parse runs only after the
                        // blank test fails, thanks to short-circuit evaluation; a quantity such as
                        // 1.5 or abc makes it throw FormatException, which leaves this method and
                        // its callers.
                        for (int i = 1; i <= 3; i++)
                        {
                            // A blank quantity or a quantity of 0 ends the list, so later rows are
                            // ignored. Array slots after the break stay null.
                            if (dbImport.FieldGetStringTrim("SMPFIFCCQ" + i).Equals(string.Empty) ||
                                int.Parse(dbImport.FieldGetStringTrim("SMPFIFCCQ" + i)) == 0)
                            {
                                break;
                            }
                            CN22ContentType eCN22Content = new CN22ContentType();
                            eCN22Content.CN22ContentQuantity = dbImport.FieldGetStringTrim("SMPFIFCCQ" + i);
                            eCN22Content.CN22ContentDescription = dbImport.FieldGetStringTrim("SMPFIFCCD" + i);
                            ProductWeightType eCN22ContentWeight = new ProductWeightType();
                            eCN22ContentWeight.UnitOfMeasurement = new UnitOfMeasurementType();
                            eCN22ContentWeight.UnitOfMeasurement.Code = dbImport.FieldGetStringTrim("SMPFIFCCC" + i);
                            eCN22ContentWeight.Weight = dbImport.FieldGetStringTrim("SMPFIFCCW" + i);
                            eCN22Content.CN22ContentWeight = eCN22ContentWeight;
                            eCN22Content.CN22ContentTotalValue = dbImport.FieldGetStringTrim("SMPFIFCCT" + i);
                            eCN22Content.CN22ContentCurrencyCode = dbImport.FieldGetStringTrim("SMPFIFCCU" + i);
                            eCN22Content.CN22ContentCountryOfOrigin = dbImport.FieldGetStringTrim("SMPFIFCCO" + i);
                            eCN22Content.CN22ContentTariffNumber = dbImport.FieldGetStringTrim("SMPFIFCCN" + i);
                            // Row i goes into slot i - 1, so row 1 lands at index 0 and the slots
                            // fill in row order without gaps before the first stop.
                            eCN22Contents[i - 1] = eCN22Content;
                        }
                        eCN22Form.CN22Content = eCN22Contents;
                    }

                    eIF.CN22Form = eCN22Form;
                }
                // UIF
                if (!dbImport.FieldGetStringTrim("SMPFIFUCDI").Equals(string.Empty))
                {
                    // One user-created form id is sent as a single-element array.
                    string[] eUFI = { dbImport.FieldGetStringTrim("SMPFIFUCDI") };
                    eIF.UserCreatedForm = eUFI;       
                }
                // Attach. Doc.
                if (!dbImport.FieldGetStringTrim("SMPFIFAD").Equals(string.Empty))
                {
                    // The attached-document flag column becomes an empty-string indicator when
                    // non-blank.
                    eIF.AdditionalDocumentIndicator = "";
                }
                // IF UPS PremiumCare Form
                if (!dbImport.FieldGetStringTrim("SMPFIFPCSD").Equals(string.Empty))
                {
                    // The premium care form is built only when its shipment date is given. Page
                    // size, print type, copy count and one language are copied alongside it
                    // without checks; the language goes into a single-element array.
                    UPSPremiumCareFormType eUPSPC = new UPSPremiumCareFormType();
                    eUPSPC.ShipmentDate = dbImport.FieldGetStringTrim("SMPFIFPCSD");
                    eUPSPC.PageSize = dbImport.FieldGetStringTrim("SMPFIFPCPS");
                    eUPSPC.PrintType = dbImport.FieldGetStringTrim("SMPFIFPCPT");
                    eUPSPC.NumOfCopies = dbImport.FieldGetStringTrim("SMPFIFPCNU");
                    string[] eLanguags = { dbImport.FieldGetStringTrim("SMPFIFPCLA") };
                    eUPSPC.LanguageForUPSPremiumCare = eLanguags;
                    eIF.UPSPremiumCareForm = eUPSPC;
                }
                // From here on, most members are assigned without a blank check, so an empty
                // column becomes an empty string in the request instead of an omitted element.
                eIF.FormGroupIdName = dbImport.FieldGetStringTrim("SMPFIFFG");

                eIF.SEDFilingOption = dbImport.FieldGetStringTrim("SMPFIFFO");

                // Contacts
                eIF.Contacts = new ContactType();
                // Forward Agent
                eIF.Contacts.ForwardAgent = new ForwardAgentType();
                // The contacts object and all five parties (forward agent, ultimate consignee,
                // intermediate consignee, producer, sold-to) are always created inside the forms
                // block, whether or not their columns hold any data.
                eIF.Contacts.ForwardAgent.CompanyName = dbImport.FieldGetStringTrim("SMPFIFCTFC");
                eIF.Contacts.ForwardAgent.TaxIdentificationNumber = dbImport.FieldGetStringTrim("SMPFIFCTFT");

                // Each contact address carries a single address line taken from one column, unlike
                // the three-line shipper, ship-to and ship-from addresses built in
                // GetShipmentType.
                AddressType eForwardAdr = new AddressType();
                string[] addlnFA = new string[]{ dbImport.FieldGetStringTrim("SMPFIFCTFL") };
                eForwardAdr.AddressLine = addlnFA;
                eForwardAdr.City = dbImport.FieldGetStringTrim("SMPFIFCTFI");
                eForwardAdr.StateProvinceCode = dbImport.FieldGetStringTrim("SMPFIFCTFS");
                eForwardAdr.Town = dbImport.FieldGetStringTrim("SMPFIFCTFW");
                eForwardAdr.PostalCode = dbImport.FieldGetStringTrim("SMPFIFCTFP");
                eForwardAdr.CountryCode = dbImport.FieldGetStringTrim("SMPFIFCTFO");
                eIF.Contacts.ForwardAgent.Address = eForwardAdr;

                // Ultimate Consignee   
                eIF.Contacts.UltimateConsignee = new UltimateConsigneeType();
                // The ultimate consignee has only a company name and an address; it has no tax id,
                // phone or e-mail.
                eIF.Contacts.UltimateConsignee.CompanyName = dbImport.FieldGetStringTrim("SMPFIUCTFC");
                AddressType eUltimateConsigneeAdr = new AddressType();
                string[] addlnUC = new string[] { dbImport.FieldGetStringTrim("SMPFIUCTFL") };
                eUltimateConsigneeAdr.AddressLine = addlnUC;
                eUltimateConsigneeAdr.City = dbImport.FieldGetStringTrim("SMPFIUCTFI");
                eUltimateConsigneeAdr.StateProvinceCode = dbImport.FieldGetStringTrim("SMPFIUCTFS");
                eUltimateConsigneeAdr.Town = dbImport.FieldGetStringTrim("SMPFIUCTFW");
                eUltimateConsigneeAdr.PostalCode = dbImport.FieldGetStringTrim("SMPFIUCTFP");
                eUltimateConsigneeAdr.CountryCode = dbImport.FieldGetStringTrim("SMPFIUCTFO");
                eIF.Contacts.UltimateConsignee.Address = eUltimateConsigneeAdr;

                // Intermediate Consignee
                eIF.Contacts.IntermediateConsignee = new IntermediateConsigneeType();
                // The intermediate consignee is filled the same way as the ultimate consignee,
                // from the SMPFIIC columns.
                eIF.Contacts.IntermediateConsignee.CompanyName = dbImport.FieldGetStringTrim("SMPFIICTFC");
                AddressType eIntermediateConsigneeAdr = new AddressType();
                string[] addlnIC = new string[] { dbImport.FieldGetStringTrim("SMPFIICTFL") };
                eIntermediateConsigneeAdr.AddressLine = addlnIC;
                eIntermediateConsigneeAdr.City = dbImport.FieldGetStringTrim("SMPFIICTFI");
                eIntermediateConsigneeAdr.StateProvinceCode = dbImport.FieldGetStringTrim("SMPFIICTFS");
                eIntermediateConsigneeAdr.Town = dbImport.FieldGetStringTrim("SMPFIICTFW");
                eIntermediateConsigneeAdr.PostalCode = dbImport.FieldGetStringTrim("SMPFIICTFP");
                eIntermediateConsigneeAdr.CountryCode = dbImport.FieldGetStringTrim("SMPFIICTFO");
                eIF.Contacts.IntermediateConsignee.Address = eIntermediateConsigneeAdr;

                // Producer
                eIF.Contacts.Producer = new ProducerType();
                // The producer carries the most detail of all contacts: option, company name, tax
                // id, address, attention name, phone and e-mail.
                eIF.Contacts.Producer.Option = dbImport.FieldGetStringTrim("SMPFIPCTFN");
                eIF.Contacts.Producer.CompanyName = dbImport.FieldGetStringTrim("SMPFIPCTFC");
                eIF.Contacts.Producer.TaxIdentificationNumber = dbImport.FieldGetStringTrim("SMPFIPCTFT");
                AddressType eProducerAdr = new AddressType();
                string[] addlnP = new string[] { dbImport.FieldGetStringTrim("SMPFIPCTFL") };
                eProducerAdr.AddressLine = addlnP;
                eProducerAdr.City = dbImport.FieldGetStringTrim("SMPFIPCTFI");
                eProducerAdr.StateProvinceCode = dbImport.FieldGetStringTrim("SMPFIPCTFS");
                eProducerAdr.Town = dbImport.FieldGetStringTrim("SMPFIPCTFW");
                eProducerAdr.PostalCode = dbImport.FieldGetStringTrim("SMPFIPCTFP");
                eProducerAdr.CountryCode = dbImport.FieldGetStringTrim("SMPFIPCTFO");
                eIF.Contacts.Producer.Address = eProducerAdr;
                eIF.Contacts.Producer.AttentionName = dbImport.FieldGetStringTrim("SMPFIPCTFA");
                // Phone number and extension are copied separately, so a blank extension becomes
                // an empty string rather than being dropped.
                PhoneType ePPhone = new PhoneType();
                ePPhone.Number = dbImport.FieldGetStringTrim("SMPFIPCTFU");
                ePPhone.Extension = dbImport.FieldGetStringTrim("SMPFIPCTFE");
                eIF.Contacts.Producer.Phone = ePPhone;
                eIF.Contacts.Producer.EMailAddress = dbImport.FieldGetStringTrim("SMPFIPCTFM");

                // Sold To Option
                eIF.Contacts.SoldTo = new SoldToType();
                // Sold-to uses Name rather than CompanyName, and also carries an attention name,
                // tax id, phone, option, address and e-mail.
                eIF.Contacts.SoldTo.Name = dbImport.FieldGetStringTrim("SMPFISCTFC");
                eIF.Contacts.SoldTo.AttentionName = dbImport.FieldGetStringTrim("SMPFISCTFA");
                eIF.Contacts.SoldTo.TaxIdentificationNumber = dbImport.FieldGetStringTrim("SMPFISCTFT");
                PhoneType eSPhone = new PhoneType();
                eSPhone.Number = dbImport.FieldGetStringTrim("SMPFISCTFU");
                eSPhone.Extension = dbImport.FieldGetStringTrim("SMPFISCTFE");
                eIF.Contacts.SoldTo.Phone = eSPhone;
                eIF.Contacts.SoldTo.Option = dbImport.FieldGetStringTrim("SMPFISCTFN");
                // Sold-to address follows the same single-line pattern as the other contacts.
                AddressType eSoltToAdr = new AddressType();
                string[] addlnST = new string[] { dbImport.FieldGetStringTrim("SMPFISCTFL") };
                eSoltToAdr.AddressLine = addlnST;
                eSoltToAdr.City = dbImport.FieldGetStringTrim("SMPFISCTFI");
                eSoltToAdr.StateProvinceCode = dbImport.FieldGetStringTrim("SMPFISCTFS");
                eSoltToAdr.Town = dbImport.FieldGetStringTrim("SMPFISCTFW");
                eSoltToAdr.PostalCode = dbImport.FieldGetStringTrim("SMPFISCTFP");
                eSoltToAdr.CountryCode = dbImport.FieldGetStringTrim("SMPFISCTFO");
                eIF.Contacts.SoldTo.Address = eSoltToAdr;
                eIF.Contacts.SoldTo.EMailAddress = dbImport.FieldGetStringTrim("SMPFISCTFM");

                // Product
                dbImportProduct.GoTop();
                // The product cursor was just moved to its first row, so every call reads the
                // product table from its start; each row the loop reaches becomes one product, and
                // no column of it is compared with the header row.
                List<ProductType> eProductsList = new List<ProductType>();
                // The loop stops at end of table, or earlier when Skip reports false. An empty
                // product table never enters the body and leaves the list empty.
                while (!dbImportProduct.Eof())
                {
                    // Each product row becomes one ProductType. Its members are copied without
                    // blank checks, so blank columns become empty strings in the request.
                    ProductType eProducts = new ProductType();
                    // Description is a one-element array even though the type allows several
                    // description lines.
                    eProducts.Description = new string[] { dbImportProduct.FieldGetStringTrim("SMPFIFPDE") };

                    // Unit Quantity Code
                    UnitType eUnit = new UnitType();
                    // Unit holds the count, a unit of measure with code and description, and the
                    // unit value.
                    eUnit.Number = dbImportProduct.FieldGetStringTrim("SMPFIFPUN");
                    UnitOfMeasurementType eUnitOfMeasurement = new UnitOfMeasurementType();
                    eUnitOfMeasurement.Code = dbImportProduct.FieldGetStringTrim("SMPFIFPUC");
                    eUnitOfMeasurement.Description = dbImportProduct.FieldGetStringTrim("SMPFIFPUD");
                    eUnit.UnitOfMeasurement = eUnitOfMeasurement;                    
                    eUnit.Value = dbImportProduct.FieldGetStringTrim("SMPFIFPUV");
                    eProducts.Unit = eUnit;

                    // Commodity Code
                    eProducts.CommodityCode = dbImportProduct.FieldGetStringTrim("SMPFIFPCO");

                    // Part Number
                    eProducts.PartNumber = dbImportProduct.FieldGetStringTrim("SMPFIFPPA");
                    
                    // Origin Country Code
                    eProducts.OriginCountryCode = dbImportProduct.FieldGetStringTrim("SMPFIFPOR");
                    
                    // IF - NAFTA NET COST CODE
                    eProducts.NetCostCode = dbImportProduct.FieldGetStringTrim("SMPFIFPNE");

                    // IF - NAFTA NetCost Date Range
                    NetCostDateType eProductNetCostDateRange = new NetCostDateType();
                    // Begin and end dates are copied as raw strings; no date parsing or range
                    // check happens here, so their format must already match what the service
                    // expects.
                    eProductNetCostDateRange.BeginDate = dbImportProduct.FieldGetStringTrim("SMPFIFPNB");
                    eProductNetCostDateRange.EndDate = dbImportProduct.FieldGetStringTrim("SMPFIFPND");
                    eProducts.NetCostDateRange = eProductNetCostDateRange;

                    // IFF - NAFTA Prefer Criteria
                    eProducts.PreferenceCriteria = dbImportProduct.FieldGetStringTrim("SMPFIFPPR");

                    // IF - NAFTA Producer Info
                    eProducts.ProducerInfo = dbImportProduct.FieldGetStringTrim("SMPFIFPPI");

                    // IF - Mark and Numbers
                    eProducts.MarksAndNumbers = dbImportProduct.FieldGetStringTrim("SMPFIFPMA");

                    // IF - Number of packages per Commodity
                    eProducts.NumberOfPackagesPerCommodity = dbImportProduct.FieldGetStringTrim("SMPFIFPNU");

                    // IF - Product Weight
                    ProductWeightType eProductWeight = new ProductWeightType();
                    // Product weight pairs a unit-of-measure code and description with the weight
                    // value, all taken from the product row.
                    UnitOfMeasurementType eProductWeightUOM = new UnitOfMeasurementType();
                    eProductWeightUOM.Code = dbImportProduct.FieldGetStringTrim("SMPFIFPWC");
                    eProductWeightUOM.Description = dbImportProduct.FieldGetStringTrim("SMPFIFPWD");
                    eProductWeight.UnitOfMeasurement = eProductWeightUOM;
                    eProductWeight.Weight = dbImportProduct.FieldGetStringTrim("SMPFIFPWW");
                    eProducts.ProductWeight = eProductWeight;

                    // VehicleID
                    eProducts.VehicleID = dbImportProduct.FieldGetStringTrim("SMPFIFPVE");
                    
                    // IF - Schedule B
                    ScheduleBType eProductScheduleB = new ScheduleBType();
                    // Schedule B number, quantity and its own unit of measure are read from the
                    // SMPFIFPS columns.
                    eProductScheduleB.Number = dbImportProduct.FieldGetStringTrim("SMPFIFPSN");
                    eProductScheduleB.Quantity = dbImportProduct.FieldGetStringTrim("SMPFIFPSQ");
                    UnitOfMeasurementType eProductScheduleBUOM = new UnitOfMeasurementType();
                    eProductScheduleBUOM.Code = dbImportProduct.FieldGetStringTrim("SMPFIFPSC");
                    eProductScheduleBUOM.Description = dbImportProduct.FieldGetStringTrim("SMPFIFPSD");
                    eProductScheduleB.UnitOfMeasurement = eProductScheduleBUOM;
                    eProducts.ScheduleB = eProductScheduleB;

                    // IF - Export Type
                    eProducts.ExportType = dbImportProduct.FieldGetStringTrim("SMPFIFPEX");
                    // IF - SED Total Value
                    eProducts.SEDTotalValue = dbImportProduct.FieldGetStringTrim("SMPFIFPSE");

                    // Exlude from form.
                    eProducts.ExcludeFromForm = new string[] { dbImportProduct.FieldGetStringTrim("SMPFIFPEC") };
                    
                    // Package
                    PackageAssociatedType[] ePackages = new PackageAssociatedType[1];
                    // Each product is tied to exactly one package through a single-element packing
                    // list entry holding the package number and the product amount.
                    PackageAssociatedType ePackage = new PackageAssociatedType();
                    ePackage.PackageNumber = dbImportProduct.FieldGetStringTrim("SMPFIFPPP");
                    ePackage.ProductAmount = dbImportProduct.FieldGetStringTrim("SMPFIFPPT");
                    ePackages[0] = ePackage;
                    eProducts.PackingListInfo = ePackages;

                    // Added before advancing the cursor, so the last row is kept even when Skip
                    // then fails.
                    eProductsList.Add(eProducts);
                    // naechste Record
                    if (!dbImportProduct.Skip()) {
                        // A false return from Skip ends the loop even if Eof has not yet reported
                        // the end of the table.
                        break;
                    }
                }
                // Product is only set when at least one row was read; with an empty product table
                // it stays null and no product element is sent.
                if (eProductsList.Count > 0)
                {
                    // Copies the list into an array in row order; the result matches what
                    // eProductsList.ToArray() would give.
                    ProductType[] eProducts = new ProductType[eProductsList.Count];
                    int cp = 0;
                    foreach (ProductType ep in eProductsList)
                    {
                        eProducts[cp] = ep;
                        cp++;
                    }
                    eIF.Product = eProducts;
                }
                // IF - Invoice Number
                eIF.InvoiceNumber = dbImport.FieldGetStringTrim("SMPFIFIN");
                // IF - Invoie Date
                eIF.InvoiceDate = dbImport.FieldGetStringTrim("SMPFIFID");
                // IF - Purchase Order Number
                eIF.PurchaseOrderNumber = dbImport.FieldGetStringTrim("SMPFIFPO");
                // IF - Terms of Shipment
                eIF.TermsOfShipment = dbImport.FieldGetStringTrim("SMPFIFTS");
                // IF - Reason for Export
                eIF.ReasonForExport = dbImport.FieldGetStringTrim("SMPFIFRE");
                // IF - Comments
                eIF.Comments = dbImport.FieldGetStringTrim("SMPFIFCO");
                // IF - Declaration Statement
                eIF.DeclarationStatement = dbImport.FieldGetStringTrim("SMPFIFDS");
                // IF - Discount
                IFChargesType eIFDiscount = new IFChargesType();
                // Discount, freight and insurance charges are always created inside the forms
                // block, each carrying only a monetary value that may be blank.
                eIFDiscount.MonetaryValue = dbImport.FieldGetStringTrim("SMPFIFDIMO");
                eIF.Discount = eIFDiscount;
                // IF - Freight Charges
                IFChargesType eIFFreightCharges = new IFChargesType();
                eIFFreightCharges.MonetaryValue = dbImport.FieldGetStringTrim("SMPFIFFCMO");
                eIF.FreightCharges = eIFFreightCharges;
                // IF - Insurance Charges
                IFChargesType eIFInsuranceCharges = new IFChargesType();
                eIFInsuranceCharges.MonetaryValue = dbImport.FieldGetStringTrim("SMPFIFICMO");
                eIF.InsuranceCharges = eIFInsuranceCharges;

                // IF - Other Charges
                OtherChargesType eIFOtherCharges = new OtherChargesType();
                // Other charges carry a description as well as the amount.
                eIFOtherCharges.MonetaryValue = dbImport.FieldGetStringTrim("SMPFIFOCMO");
                eIFOtherCharges.Description = dbImport.FieldGetStringTrim("SMPFIFOCDE");
                eIF.OtherCharges = eIFOtherCharges;
                // IF - Currency Code
                eIF.CurrencyCode = dbImport.FieldGetStringTrim("SMPFIFCU");
                // IF - Blanket Period
                BlanketPeriodType eIFBlancket = new BlanketPeriodType();
                // The blanket period is always sent, with begin and end dates copied as read.
                eIFBlancket.BeginDate = dbImport.FieldGetStringTrim("SMPFIFBPBD");
                eIFBlancket.EndDate = dbImport.FieldGetStringTrim("SMPFIFBPED");
                eIF.BlanketPeriod = eIFBlancket;
                // IF - Export Date
                eIF.ExportDate = dbImport.FieldGetStringTrim("SMPFIFED");
                // IF - Exporting Carrier
                eIF.ExportingCarrier = dbImport.FieldGetStringTrim("SMPFIFEC");
                // IF - Carrier ID
                eIF.CarrierID = dbImport.FieldGetStringTrim("SMPFIFCI");       
                // IF - In Bond Code
                eIF.InBondCode = dbImport.FieldGetStringTrim("SMPFIFIC");
                // IF - Entry Number
                eIF.EntryNumber = dbImport.FieldGetStringTrim("SMPFIFEN");    
                // Point of origin, mode of transport, port of export, port of unloading and
                // loading pier are copied without checks.
                eIF.PointOfOrigin = dbImport.FieldGetStringTrim("SMPFIFPX");
                eIF.ModeOfTransport = dbImport.FieldGetStringTrim("SMPFIFMO");
                eIF.PortOfExport = dbImport.FieldGetStringTrim("SMPFIFPT");
                eIF.PortOfUnloading = dbImport.FieldGetStringTrim("SMPFIFPU");
                eIF.LoadingPier = dbImport.FieldGetStringTrim("SMPFIFLP");
                // IF - Parties to Transaction Indicator
                eIF.PartiesToTransaction = dbImport.FieldGetStringTrim("SMPFIFPA");
                // IF- Routed Export Transaction Indicator
                if (!dbImport.FieldGetStringTrim("SMPFIFRI").Equals(string.Empty)) {
                    // Routed export and containerized are flag columns that become empty-string
                    // indicators when non-blank.
                    eIF.RoutedExportTransactionIndicator = "";
                }
                // IF - Containerized Indicator
                if (!dbImport.FieldGetStringTrim("SMPFIFCC").Equals(string.Empty))
                {
                    eIF.ContainerizedIndicator = "";
                }
                // IF - License 
                LicenseType eLicense = new LicenseType();
                // The license object is always built inside the forms block from its number, date
                // and exception code.
                eLicense.Number = dbImport.FieldGetStringTrim("SMPFIFLINU");
                eLicense.Date = dbImport.FieldGetStringTrim("SMPFIFLIDA");
                eLicense.ExceptionCode = dbImport.FieldGetStringTrim("SMPFIFLIEX");
                eIF.License = eLicense;
                // IF - ECCN Number 
                eIF.ECCNNumber = dbImport.FieldGetStringTrim("SMPFIFEX");
                // IF - OverrRide       
                if (!dbImport.FieldGetStringTrim("SMPFIFOV").Equals(string.Empty))
                {
                    // Unlike the other indicators, the override-paperless member carries the
                    // column's own text, so whatever the column holds is sent as its value.
                    eIF.OverridePaperlessIndicator = dbImport.FieldGetStringTrim("SMPFIFOV");
                }
                // IF - ShipperMemo
                eIF.ShipperMemo = dbImport.FieldGetStringTrim("SMPFIFSM");

                // Attached last, once every part of the international form has been filled.
                eComponent.InternationalForms = eIF;
            }

            // If - DCI
            if (!dbImport.FieldGetStringTrim("SMPFDCTY").Equals(string.Empty))
            {
                // Shipment-level delivery confirmation is keyed on its type column; the number
                // column is copied even when blank.
                DeliveryConfirmationType eDeliveryConfirmationType = new DeliveryConfirmationType();
                eDeliveryConfirmationType.DCISType = dbImport.FieldGetStringTrim("SMPFDCTY");
                eDeliveryConfirmationType.DCISNumber = dbImport.FieldGetStringTrim("SMPFDCNU");
                eComponent.DeliveryConfirmation = eDeliveryConfirmationType;
            }           
            // KAT
            if (!dbImport.FieldGetStringTrim("SMPFROD").Equals(string.Empty))
            {
                // Return-of-document and import-control flags become empty-string indicators.
                eComponent.ReturnOfDocumentIndicator = "";
            }
            // Import Control
            if (!dbImport.FieldGetStringTrim("SMPFICI").Equals(string.Empty))
            {
                eComponent.ImportControlIndicator = "";
            }
            // LabelMethod
            if (!dbImport.FieldGetStringTrim("SMPFLMCO").Equals(string.Empty))
            {
                // Label method is sent only when its code is set; the description is copied as
                // read.
                LabelMethodType eLabelMethod = new LabelMethodType();
                eLabelMethod.Code = dbImport.FieldGetStringTrim("SMPFLMCO");
                eLabelMethod.Description = dbImport.FieldGetStringTrim("SMPFLMDE");
                eComponent.LabelMethod = eLabelMethod;
            }
            // CI Removal Indicator
            if (!dbImport.FieldGetStringTrim("SMPFCIR").Equals(string.Empty))
            {
                // Commercial invoice removal and carbon-neutral flags follow the same indicator
                // rule.
                eComponent.CommercialInvoiceRemovalIndicator = "";
            }
            // UPS carbonneutral
            if (!dbImport.FieldGetStringTrim("SMPFUCN").Equals(string.Empty))
            {
                eComponent.UPScarbonneutralIndicator = "";
            }
            // Pre Alert Notification
            if (!dbImport.FieldGetStringTrim("SMPFPNEMA").Equals(string.Empty))
            {
                // At most one pre-alert notification is built, keyed on its e-mail address column.
                PreAlertNotificationType[] ePreAlerts = new PreAlertNotificationType[1];

                //   Pre Alert Notification 1 Maximum
                PreAlertNotificationType ePreAlert = new PreAlertNotificationType();
                // E-mail, voice and text message objects and the locale are all created once the
                // e-mail column is set, so blank phone numbers or locale parts are sent as empty
                // strings.
                ePreAlert.EMailMessage = new PreAlertEMailMessageType();
                ePreAlert.EMailMessage.EMailAddress = dbImport.FieldGetStringTrim("SMPFPNEMA");
                ePreAlert.EMailMessage.UndeliverableEMailAddress = dbImport.FieldGetStringTrim("SMPFPNEUA");
                ePreAlert.VoiceMessage = new PreAlertVoiceMessageType();
                ePreAlert.VoiceMessage.PhoneNumber = dbImport.FieldGetStringTrim("SMPFPNVMP");
                ePreAlert.TextMessage = new PreAlertTextMessageType();
                ePreAlert.TextMessage.PhoneNumber = dbImport.FieldGetStringTrim("SMPFPNTMP");
                ePreAlert.Locale = new LocaleType();
                ePreAlert.Locale.Language = dbImport.FieldGetStringTrim("SMPFPNLOL");
                ePreAlert.Locale.Dialect = dbImport.FieldGetStringTrim("SMPFPNLOD");
                ePreAlerts[0] = ePreAlert;
                eComponent.PreAlertNotification = ePreAlerts;
            }

            //   Exchange Forward Indicator
            if (!dbImport.FieldGetStringTrim("SMPFEFI").Equals(string.Empty))
            {
                // The last five flags (exchange forward, hold for pickup, drop-off at a UPS
                // facility, lift gate for pickup and lift gate for delivery) each become an
                // empty-string indicator when their column is non-blank.
                eComponent.ExchangeForwardIndicator = "";
            }

            //   Hold for Pickup Indicator
            if (!dbImport.FieldGetStringTrim("SMPFHFP").Equals(string.Empty))
            {
                eComponent.HoldForPickupIndicator = "";
            }

            //   Drop off at UPS Facility
            if (!dbImport.FieldGetStringTrim("SMPFDAU").Equals(string.Empty))
            {
                eComponent.DropoffAtUPSFacilityIndicator = "";
            }

            //   Lift for pickup
            if (!dbImport.FieldGetStringTrim("SMPFLFP").Equals(string.Empty))
            {
                eComponent.LiftGateForPickUpIndicator = "";
            }

            //   Lift for delivery
            if (!dbImport.FieldGetStringTrim("SMPFLFD").Equals(string.Empty))
            {
                eComponent.LiftGateForDeliveryIndicator = "";
            }
            // Returns the options object; any member whose trigger column was blank remains null
            // and is left out of the request.
            return eComponent;
        }
        #endregion

        #region GetShipmentType
        /// <summary>
        /// Builds the ShipmentType for the current header row. Sections are filled in a fixed
        /// order: return service, documents-only flag, shipper, ship-to, ship-from, payment, FRS
        /// payment, rating options, references, service, invoice total, counters and codes, service
        /// options and finally packages. The product table is only passed on to
        /// getShipmentServiceOptions; the package table is read here from its first row to its end.
        /// Optional members are assigned only when their column is non-blank, so they are left out
        /// of the request rather than sent empty.
        /// </summary>
        private ShipmentType GetShipmentType(AdsDbServer dbImport, AdsDbServer dbImportProdcut, AdsDbServer dbImportPackage)
        {
            ShipmentType eShipment = new ShipmentType();
            // Description is always set, even when blank.
            eShipment.Description = dbImport.FieldGetStringTrim("SMDC");

            #region ReturnService
            // Return service is sent only when its code is set; its description is then copied as
            // read.
            if (!dbImport.FieldGetStringTrim("SMRSCO").Equals(string.Empty))
            {
                ReturnServiceType eReturnServiceType = new ReturnServiceType();
                eReturnServiceType.Code = dbImport.FieldGetStringTrim("SMRSCO");
                eReturnServiceType.Description = dbImport.FieldGetStringTrim("SMRCDE");
                eShipment.ReturnService = eReturnServiceType;
            }
            #endregion

            #region DocumentOnlyIndicator
            if (!dbImport.FieldGetStringTrim("SMDOI").Equals(string.Empty))
            {
                // Documents-only becomes an empty-string indicator when SMDOI is non-blank.
                eShipment.DocumentsOnlyIndicator = "";
            }
            #endregion

            #region Shipper
            // Shipper name, attention name, phone number, shipper number, city, postal and country
            // codes are always copied. Display name, tax id, extension, fax, e-mail and state are
            // copied only when non-blank.
            ShipperType eShip = new ShipperType();
            eShip.Name = dbImport.FieldGetStringTrim("SMSHNA");
            eShip.AttentionName = dbImport.FieldGetStringTrim("SMSHAN");
            if (!dbImport.FieldGetStringTrim("SMSHCDN").Equals(string.Empty)) {
                eShip.CompanyDisplayableName = dbImport.FieldGetStringTrim("SMSHCDN");
            }
            if (!dbImport.FieldGetStringTrim("SMSHTIN").Equals(string.Empty))
            {
                eShip.TaxIdentificationNumber = dbImport.FieldGetStringTrim("SMSHTIN");
            }
            ShipPhoneType eShipperPhone = new ShipPhoneType();
            eShipperPhone.Number = dbImport.FieldGetStringTrim("SMSHPHNM");
            if (!dbImport.FieldGetStringTrim("SMSHPHEX").Equals(string.Empty))
            {
                eShipperPhone.Extension = dbImport.FieldGetStringTrim("SMSHPHEX");
            }
            eShip.Phone = eShipperPhone;
            eShip.ShipperNumber = dbImport.FieldGetStringTrim("SMSHSN");
            if (!dbImport.FieldGetStringTrim("SMSHFN").Equals(string.Empty))
            {
                eShip.FaxNumber = dbImport.FieldGetStringTrim("SMSHFN");
            }
            if (!dbImport.FieldGetStringTrim("SMSHEA").Equals(string.Empty))
            {
                eShip.EMailAddress = dbImport.FieldGetStringTrim("SMSHEA");
            }
            ShipAddressType eShipperAddress = new ShipAddressType();
            // Three address line slots. A line is stored only when every earlier line is filled:
            // with ADL1 = A, ADL2 blank and ADL3 = C the result is {A, null, null}, and a blank
            // first line leaves all three slots null.
            string[] addln = new string[3];

            if (!dbImport.FieldGetStringTrim("SMSHADL1").Equals(string.Empty)) {
                addln[0] = dbImport.FieldGetStringTrim("SMSHADL1");
                if (!dbImport.FieldGetStringTrim("SMSHADL2").Equals(string.Empty))
                {
                    addln[1] = dbImport.FieldGetStringTrim("SMSHADL2");
                    if (!dbImport.FieldGetStringTrim("SMSHADL3").Equals(string.Empty))
                    {
                        addln[2] = dbImport.FieldGetStringTrim("SMSHADL3");
                    }
                }
            }
            // The array always has length three, with unused slots left null.
            eShipperAddress.AddressLine = addln;
            eShipperAddress.City = dbImport.FieldGetStringTrim("SMSHADCI");
            if (!dbImport.FieldGetStringTrim("SMSHADSP").Equals(string.Empty))
            {
                eShipperAddress.StateProvinceCode = dbImport.FieldGetStringTrim("SMSHADSP");
            }
            eShipperAddress.PostalCode = dbImport.FieldGetStringTrim("SMSHADPC");
            eShipperAddress.CountryCode = dbImport.FieldGetStringTrim("SMSHADCC");
            eShip.Address = eShipperAddress;
            eShipment.Shipper = eShip;
            #endregion

            #region ShipTo
            // Ship-to follows the shipper pattern, plus the residential indicator and location id,
            // and has no shipper number.
            ShipToType eShipTo = new ShipToType();
            eShipTo.Name = dbImport.FieldGetStringTrim("SMSTNA");
            eShipTo.AttentionName = dbImport.FieldGetStringTrim("SMSTAN");
            if (!dbImport.FieldGetStringTrim("SMSTCDN").Equals(string.Empty))
            {
                eShipTo.CompanyDisplayableName = dbImport.FieldGetStringTrim("SMSTCDN");
            }
            if (!dbImport.FieldGetStringTrim("SMSTTIN").Equals(string.Empty))
            {
                eShipTo.TaxIdentificationNumber = dbImport.FieldGetStringTrim("SMSTTIN");
            }
            ShipPhoneType eShipToPhone = new ShipPhoneType();
            eShipToPhone.Number = dbImport.FieldGetStringTrim("SMSTPHNM");
            if (!dbImport.FieldGetStringTrim("SMSTPHEX").Equals(string.Empty))
            {
                eShipToPhone.Extension = dbImport.FieldGetStringTrim("SMSTPHEX");
            }
            eShipTo.Phone = eShipToPhone;
            if (!dbImport.FieldGetStringTrim("SMSTFN").Equals(string.Empty))
            {
                eShipTo.FaxNumber = dbImport.FieldGetStringTrim("SMSTFN");
            }
            
            if (!dbImport.FieldGetStringTrim("SMSTEA").Equals(string.Empty))
            {
                eShipTo.EMailAddress = dbImport.FieldGetStringTrim("SMSTEA");
            }

            // A new array is needed here: the shipper address still references the previous one,
            // and refilling it would change the shipper's address lines too.
            ShipToAddressType eShipToAddress = new ShipToAddressType();
            addln = new string[3];
            if (!dbImport.FieldGetStringTrim("SMSTADL1").Equals(string.Empty)) {
                addln[0] = dbImport.FieldGetStringTrim("SMSTADL1");
                if (!dbImport.FieldGetStringTrim("SMSTADL2").Equals(string.Empty))
                {
                    addln[1] = dbImport.FieldGetStringTrim("SMSTADL2");
                    if (!dbImport.FieldGetStringTrim("SMSTADL3").Equals(string.Empty))
                    {
                        addln[2] = dbImport.FieldGetStringTrim("SMSTADL3");
                    }
                }
            }
            eShipToAddress.AddressLine = addln;
            eShipToAddress.City = dbImport.FieldGetStringTrim("SMSTADCI");
            if (!dbImport.FieldGetStringTrim("SMSTADSP").Equals(string.Empty))
            {
                eShipToAddress.StateProvinceCode = dbImport.FieldGetStringTrim("SMSTADSP");
            }
            eShipToAddress.PostalCode = dbImport.FieldGetStringTrim("SMSTADPC");
            eShipToAddress.CountryCode = dbImport.FieldGetStringTrim("SMSTADCC");
            // The residential address indicator is keyed on SMSTADRA.
            if (!dbImport.FieldGetStringTrim("SMSTADRA").Equals(string.Empty))
            {
                eShipToAddress.ResidentialAddressIndicator = "";
            }
            eShipTo.Address = eShipToAddress;
            // Location id is sent only when set.
            if (!dbImport.FieldGetStringTrim("SMSTLID").Equals(string.Empty))
            {
                eShipTo.LocationID = dbImport.FieldGetStringTrim("SMSTLID");
            }
            eShipment.ShipTo = eShipTo;
            #endregion
                        
            #region ShipFrom
            // Ship-from has no shipper number or e-mail, and its phone object is created only when
            // a phone number is present.
            ShipFromType eShipFrom = new ShipFromType();
            eShipFrom.Name = dbImport.FieldGetStringTrim("SMSFNA");
            eShipFrom.AttentionName = dbImport.FieldGetStringTrim("SMSFAN");
            if (!dbImport.FieldGetStringTrim("SMSFCDN").Equals(string.Empty))
            {
                eShipFrom.CompanyDisplayableName = dbImport.FieldGetStringTrim("SMSFCDN");
            }
            if (!dbImport.FieldGetStringTrim("SMSFTIN").Equals(string.Empty))
            {
                eShipFrom.TaxIdentificationNumber = dbImport.FieldGetStringTrim("SMSFTIN");
            }
            if (!dbImport.FieldGetStringTrim("SMSFPHNM").Equals(string.Empty))
            {
                // The eShipToPhone variable is reused, but a new object is assigned first, so the
                // phone already attached to ship-to is not changed. The extension is copied even
                // when blank.
                eShipToPhone = new ShipPhoneType();
                eShipToPhone.Number = dbImport.FieldGetStringTrim("SMSFPHNM");
                eShipToPhone.Extension = dbImport.FieldGetStringTrim("SMSFPHEX");
                eShipFrom.Phone = eShipToPhone;
            }
            if (!dbImport.FieldGetStringTrim("SMSFFN").Equals(string.Empty))
            {
                eShipFrom.FaxNumber = dbImport.FieldGetStringTrim("SMSFFN");
            }
            
            ShipAddressType eShipFromAddress = new ShipAddressType();
            // A fresh array again, for the same reason as for ship-to: the ship-to address still
            // holds the previous one.
            addln = new string[3];
            if (!dbImport.FieldGetStringTrim("SMSFADL1").Equals(string.Empty))
            {
                addln[0] = dbImport.FieldGetStringTrim("SMSFADL1");
                if (!dbImport.FieldGetStringTrim("SMSFADL2").Equals(string.Empty))
                {
                    addln[1] = dbImport.FieldGetStringTrim("SMSFADL2");
                    if (!dbImport.FieldGetStringTrim("SMSFADL3").Equals(string.Empty))
                    {
                        addln[2] = dbImport.FieldGetStringTrim("SMSFADL3");
                    }
                }
            }
            eShipFromAddress.AddressLine = addln;
            eShipFromAddress.City = dbImport.FieldGetStringTrim("SMSFADCI");
            if (!dbImport.FieldGetStringTrim("SMSFADSP").Equals(string.Empty))
            {
                eShipFromAddress.StateProvinceCode = dbImport.FieldGetStringTrim("SMSFADSP");
            }
            eShipFromAddress.PostalCode = dbImport.FieldGetStringTrim("SMSFADPC");
            eShipFromAddress.CountryCode = dbImport.FieldGetStringTrim("SMSFADCC");
            eShipFrom.Address = eShipFromAddress;
            eShipment.ShipFrom = eShipFrom;
            #endregion

            #region PaymentInformation
            // Payment information always exists and holds a two-slot charge array: slot 0 comes
            // from the SMPS1 columns and slot 1 from the SMPS2 columns. A slot stays null when its
            // type column is blank, so with only SMPS2T set the array is {null, charge}.
            PaymentInfoType ePayInfo = new PaymentInfoType();
            ShipmentChargeType[] eCharges = new ShipmentChargeType[2];

            #region Payment Information 1 Maximum
            if (!dbImport.FieldGetStringTrim("SMPS1T").Equals(string.Empty))
            {
                // Each charge can carry a bill-shipper, bill-receiver and bill-third-party payer
                // plus the consignee-billed flag; each part is added when its key column is set.
                ShipmentChargeType eCharge1 = new ShipmentChargeType();
                eCharge1.Type = dbImport.FieldGetStringTrim("SMPS1T");
                BillShipperType eBillShipper = new BillShipperType();
                // BillShipper//Account
                if (!dbImport.FieldGetStringTrim("SMPS1BA").Equals(string.Empty))
                {
                    // The shipper account number wins: the credit card columns are only read when
                    // SMPS1BA is blank, so a row with both sends only the account.
                    eBillShipper.AccountNumber = dbImport.FieldGetStringTrim("SMPS1BA");
                    eCharge1.BillShipper = eBillShipper;
                }// BillShipper//CreditCard
                else if (!dbImport.FieldGetStringTrim("SMPS1BCT").Equals(string.Empty)) {
                    // Card type, number, expiry and security code are copied as read; the card's
                    // billing address follows.
                    CreditCardType eBillShipperCC = new CreditCardType();
                    eBillShipperCC.Type = dbImport.FieldGetStringTrim("SMPS1BCT");
                    eBillShipperCC.Number = dbImport.FieldGetStringTrim("SMPS1BCN");
                    eBillShipperCC.ExpirationDate = dbImport.FieldGetStringTrim("SMPS1BCE");
                    eBillShipperCC.SecurityCode = dbImport.FieldGetStringTrim("SMPS1BCS");
                    CreditCardAddressType eBillShipperCCAdr = new CreditCardAddressType();
                    
                    // A fresh three-slot array, filled by the same cascade as the shipper address,
                    // so a blank first line leaves all three slots null.
                    addln = new string[3];
                    if (!dbImport.FieldGetStringTrim("SMPS1BCAA1").Equals(string.Empty))
                    {
                        addln[0] = dbImport.FieldGetStringTrim("SMPS1BCAA1");
                        if (!dbImport.FieldGetStringTrim("SMPS1BCAA2").Equals(string.Empty))
                        {
                            addln[1] = dbImport.FieldGetStringTrim("SMPS1BCAA2");
                            if (!dbImport.FieldGetStringTrim("SMPS1BCAA3").Equals(string.Empty))
                            {
                                addln[2] = dbImport.FieldGetStringTrim("SMPS1BCAA3");
                            }
                        }
                    }
                    eBillShipperCCAdr.AddressLine = addln;
                    eBillShipperCCAdr.City = dbImport.FieldGetStringTrim("SMPS1BCACI");
                    if (!dbImport.FieldGetStringTrim("SMPS1BCASP").Equals(string.Empty))
                    {
                        eBillShipperCCAdr.StateProvinceCode = dbImport.FieldGetStringTrim("SMPS1BCASP");
                    }
                    eBillShipperCCAdr.PostalCode = dbImport.FieldGetStringTrim("SMPS1BCAPC");
                    eBillShipperCCAdr.CountryCode = dbImport.FieldGetStringTrim("SMPS1BCACC");
                    eBillShipperCC.Address = eBillShipperCCAdr;
                    eBillShipper.CreditCard = eBillShipperCC;
                    eCharge1.BillShipper = eBillShipper;
                }
                //BillReceiver
                if (!dbImport.FieldGetStringTrim("SMPS1BRA").Equals(string.Empty))
                {
                    // The bill receiver carries an account number and only the postal code of its
                    // address.
                    BillReceiverType eBillReceiver = new BillReceiverType();
                    eBillReceiver.AccountNumber = dbImport.FieldGetStringTrim("SMPS1BRA");
                    BillReceiverAddressType eBillReceiverAdr = new BillReceiverAddressType();
                    eBillReceiverAdr.PostalCode = dbImport.FieldGetStringTrim("SMPS1BRP");
                    eBillReceiver.Address = eBillReceiverAdr;
                    eCharge1.BillReceiver = eBillReceiver;
                }
                //BillThirdParty
                if (!dbImport.FieldGetStringTrim("SMPS1BTA").Equals(string.Empty))
                {
                    // Third-party billing carries the account number plus postal and country
                    // codes.
                    BillThirdPartyChargeType eBillThirdParty = new BillThirdPartyChargeType();
                    eBillThirdParty.AccountNumber = dbImport.FieldGetStringTrim("SMPS1BTA");
                    AccountAddressType eBillThirdPartyAccount = new AccountAddressType();
                    eBillThirdPartyAccount.PostalCode = dbImport.FieldGetStringTrim("SMPS1BTAP");
                    eBillThirdPartyAccount.CountryCode = dbImport.FieldGetStringTrim("SMPS1BTAC");
                    eBillThirdParty.Address = eBillThirdPartyAccount;
                    eCharge1.BillThirdParty = eBillThirdParty;
                }            
                //Consignee Billed
                if (!dbImport.FieldGetStringTrim("SMPS1CB").Equals(string.Empty))
                {
                    // Consignee billed becomes an empty-string indicator.
                    eCharge1.ConsigneeBilledIndicator = "";
                }
                // Stored in slot 0 only when SMPS1T was set.
                eCharges[0] = eCharge1;
            }
            #endregion

            #region Payment Information 2 Maximum
            if (!dbImport.FieldGetStringTrim("SMPS2T").Equals(string.Empty))
            {
                // The second charge mirrors the first, using SMPS2 columns, with one extra rule
                // for the receiver.
                ShipmentChargeType eCharge2 = new ShipmentChargeType();
                eCharge2.Type = dbImport.FieldGetStringTrim("SMPS2T");
                BillShipperType eBillShipper = new BillShipperType();
                // BillShipper//Account
                if (!dbImport.FieldGetStringTrim("SMPS2BA").Equals(string.Empty))
                {
                    eBillShipper.AccountNumber = dbImport.FieldGetStringTrim("SMPS2BA");
                    eCharge2.BillShipper = eBillShipper;
                }// BillShipper//CreditCard
                else if (!dbImport.FieldGetStringTrim("SMPS2BCT").Equals(string.Empty))
                {
                    CreditCardType eBillShipperCC = new CreditCardType();
                    eBillShipperCC.Type = dbImport.FieldGetStringTrim("SMPS2BCT");
                    eBillShipperCC.Number = dbImport.FieldGetStringTrim("SMPS2BCN");
                    eBillShipperCC.ExpirationDate = dbImport.FieldGetStringTrim("SMPS2BCE");
                    eBillShipperCC.SecurityCode = dbImport.FieldGetStringTrim("SMPS2BCS");
                    CreditCardAddressType eBillShipperCCAdr = new CreditCardAddressType();
                    
                    addln = new string[3];
                    if (!dbImport.FieldGetStringTrim("SMPS2BCAA1").Equals(string.Empty))
                    {
                        addln[0] = dbImport.FieldGetStringTrim("SMPS2BCAA1");
                        if (!dbImport.FieldGetStringTrim("SMPS2BCAA2").Equals(string.Empty))
                        {
                            addln[1] = dbImport.FieldGetStringTrim("SMPS2BCAA2");
                            if (!dbImport.FieldGetStringTrim("SMPS2BCAA3").Equals(string.Empty))
                            {
                                addln[2] = dbImport.FieldGetStringTrim("SMPS2BCAA3");
                            }
                        }
                    }
                    eBillShipperCCAdr.AddressLine = addln;
                    eBillShipperCCAdr.City = dbImport.FieldGetStringTrim("SMPS2BCACI");
                    if (!dbImport.FieldGetStringTrim("SMPS2BCASP").Equals(string.Empty))
                    {
                        eBillShipperCCAdr.StateProvinceCode = dbImport.FieldGetStringTrim("SMPS2BCASP");
                    }
                    eBillShipperCCAdr.PostalCode = dbImport.FieldGetStringTrim("SMPS2BCAPC");
                    eBillShipperCCAdr.CountryCode = dbImport.FieldGetStringTrim("SMPS2BCACC");
                    eBillShipperCC.Address = eBillShipperCCAdr;
                    eBillShipper.CreditCard = eBillShipperCC;
                    eCharge2.BillShipper = eBillShipper;
                }
                //BillReceiver
                if (!dbImport.FieldGetStringTrim("SMPS2BRA").Equals(string.Empty))
                {
                    BillReceiverType eBillReceiver = new BillReceiverType();
                    // A receiver account of exactly XXXXX is not sent: the receiver object is
                    // created but never attached, so eCharge2.BillReceiver stays null.
                    if (!dbImport.FieldGetStringTrim("SMPS2BRA").Equals("XXXXX"))
                    {
                        eBillReceiver.AccountNumber = dbImport.FieldGetStringTrim("SMPS2BRA");
                        BillReceiverAddressType eBillReceiverAdr = new BillReceiverAddressType();
                        eBillReceiverAdr.PostalCode = dbImport.FieldGetStringTrim("SMPS2BRP");
                        eBillReceiver.Address = eBillReceiverAdr;
                        eCharge2.BillReceiver = eBillReceiver;
                    }
                }
                //BillThirdParty
                if (!dbImport.FieldGetStringTrim("SMPS2BTA").Equals(string.Empty))
                {
                    BillThirdPartyChargeType eBillThirdParty = new BillThirdPartyChargeType();
                    eBillThirdParty.AccountNumber = dbImport.FieldGetStringTrim("SMPS2BTA");
                    AccountAddressType eBillThirdPartyAccount = new AccountAddressType();
                    eBillThirdPartyAccount.PostalCode = dbImport.FieldGetStringTrim("SMPS2BTAP");
                    eBillThirdPartyAccount.CountryCode = dbImport.FieldGetStringTrim("SMPS2BTAC");
                    eBillThirdParty.Address = eBillThirdPartyAccount;
                    eCharge2.BillThirdParty = eBillThirdParty;
                }
                //Consignee Billed
                if (!dbImport.FieldGetStringTrim("SMPS2CB").Equals(string.Empty))
                {
                    eCharge2.ConsigneeBilledIndicator = "";
                }
                // Stored in slot 1 only when SMPS2T was set.
                eCharges[1] = eCharge2;
            }
            #endregion
            ePayInfo.ShipmentCharge = eCharges;

            // Split Duty
            if (!dbImport.FieldGetStringTrim("SMPSD").Equals(string.Empty))
            {
                // Split duty/VAT becomes an indicator on the payment information.
                ePayInfo.SplitDutyVATIndicator = "";
            }
            eShipment.PaymentInformation = ePayInfo;
            #endregion

            #region FRSPaymentInformation
            // FRS payment information is built only when its type code is set; description,
            // account number, postal and country codes are then copied as read.
            if (!dbImport.FieldGetStringTrim("SMFPTYCO").Equals(string.Empty)) 
            {
                FRSPaymentInfoType eFRSPaymentInformation = new FRSPaymentInfoType();

                PaymentType eFRSType = new PaymentType();
                
                eFRSType.Code = dbImport.FieldGetStringTrim("SMFPTYCO");
                eFRSType.Description = dbImport.FieldGetStringTrim("SMFPTYDE");
                eFRSPaymentInformation.Type = eFRSType;

                eFRSPaymentInformation.AccountNumber = dbImport.FieldGetStringTrim("SMFPAN");
                AccountAddressType eFRSPInfoAddress = new AccountAddressType();
                eFRSPInfoAddress.PostalCode = dbImport.FieldGetStringTrim("SMFPADPC");
                eFRSPInfoAddress.CountryCode = dbImport.FieldGetStringTrim("SMFPADCC");
                eFRSPaymentInformation.Address = eFRSPInfoAddress;
                eShipment.FRSPaymentInformation = eFRSPaymentInformation;
            }
            #endregion

            #region GoodsNotInFreeCirculationIndicator
            if (!dbImport.FieldGetStringTrim("SMGN").Equals(string.Empty))
            {
                eShipment.GoodsNotInFreeCirculationIndicator = "";
            }
            #endregion
            
            #region ShipmentRatingOptions
            // Rating options are created only when at least one of the three flags is set, so an
            // object with no indicators is never sent.
            if (!dbImport.FieldGetStringTrim("SMSRNR").Equals(string.Empty) ||
                !dbImport.FieldGetStringTrim("SMSRFS").Equals(string.Empty) ||
                !dbImport.FieldGetStringTrim("SMSRRC").Equals(string.Empty))
            {
                RateInfoType eRatingOptions = new RateInfoType();

                //    Negotiated Rates
                if (!dbImport.FieldGetStringTrim("SMSRNR").Equals(string.Empty))
                {
                    eRatingOptions.NegotiatedRatesIndicator = "";
                }

                //     FRS
                if (!dbImport.FieldGetStringTrim("SMSRFS").Equals(string.Empty))
                {
                    eRatingOptions.FRSShipmentIndicator = "";
                }

                //     Rate Chart
                if (!dbImport.FieldGetStringTrim("SMSRRC").Equals(string.Empty)) 
                {
                   eRatingOptions.RateChartIndicator = "";
                }
                eShipment.ShipmentRatingOptions = eRatingOptions;
            }
            #endregion

            #region MovementReferenceNumber
            // Movement reference number is sent only when set.
            if (!dbImport.FieldGetStringTrim("SMMR").Equals(string.Empty))
            {
                eShipment.MovementReferenceNumber = dbImport.FieldGetStringTrim("SMMR");
            }
            #endregion

            #region ReferenceNumber
            ReferenceNumberType[] eReferenceNumber;
            ReferenceNumberType eRef1;
            // Reference Number 1 Maximum
            if (!dbImport.FieldGetStringTrim("SMPFRN1CO").Equals(string.Empty))
            {
                // Two reference slots, created only when reference 1 has a code. Reference 2 is
                // read only in that case, so RN2 columns without RN1 are ignored, and RN1 alone
                // gives {ref1, null}.
                eReferenceNumber = new ReferenceNumberType[2];
                eRef1 = new ReferenceNumberType();
                eRef1.Code = dbImport.FieldGetStringTrim("SMPFRN1CO");
                eRef1.Value = dbImport.FieldGetStringTrim("SMPFRN1VA");
                if (!dbImport.FieldGetStringTrim("SMPFRN1BC").Equals(string.Empty))
                {
                    // Bar code indicators on shipment references are empty-string flags.
                    eRef1.BarCodeIndicator = "";
                }
                eReferenceNumber[0] = eRef1;
                // Reference Number 2 Maximum
                if (!dbImport.FieldGetStringTrim("SMPFRN2CO").Equals(string.Empty))
                {
                    // eRef1 gets a new object before refilling, so slot 0 keeps reference 1.
                    eRef1 = new ReferenceNumberType();
                    eRef1.Code = dbImport.FieldGetStringTrim("SMPFRN2CO");
                    eRef1.Value = dbImport.FieldGetStringTrim("SMPFRN2VA");
                    if (!dbImport.FieldGetStringTrim("SMPFRN2BC").Equals(string.Empty))
                    {
                        eRef1.BarCodeIndicator = "";
                    }
                    eReferenceNumber[1] = eRef1;
                }
                eShipment.ReferenceNumber = eReferenceNumber;
            }
            #endregion

            #region Service
            ServiceType eService = new ServiceType();
            // Service code is always sent; its description only when non-blank.
            eService.Code = dbImport.FieldGetStringTrim("SMPFSTCO");
            if (!dbImport.FieldGetStringTrim("SMPFSTDE").Equals(string.Empty))
            {
                eService.Description = dbImport.FieldGetStringTrim("SMPFSTDE");
            }
            eShipment.Service = eService;
            #endregion

            #region InvoiceLineTotal
            // The COD amount in the service options is read from the same fields.
            if (!dbImport.FieldGetStringTrim("SMPFILCC").Equals(string.Empty)) {
                // Invoice line total is keyed on the currency code column; the value column is
                // copied as read.
                CurrencyMonetaryType eCurMone = new CurrencyMonetaryType();
                eCurMone.CurrencyCode = dbImport.FieldGetStringTrim("SMPFILCC");
                eCurMone.MonetaryValue = dbImport.FieldGetStringTrim("SMPFILMV");
                eShipment.InvoiceLineTotal = eCurMone;
            }
            #endregion

            #region NumOfPiecesInShipment
            if (!dbImport.FieldGetStringTrim("SMPFNP").Equals(string.Empty))
            {
                // Number of pieces is copied as text when set; no number check happens.
                eShipment.NumOfPiecesInShipment = dbImport.FieldGetStringTrim("SMPFNP");
            }
            #endregion

            #region ItemizedChargesRequestedIndicator
            if (!dbImport.FieldGetStringTrim("SMICR").Equals(string.Empty))
            {
                // Itemized charges requested becomes an empty-string indicator when SMICR is set.
                eShipment.ItemizedChargesRequestedIndicator = "";
            }
            if (!dbImport.FieldGetStringTrim("SMUSP").Equals(string.Empty))
            {
                eShipment.ItemizedChargesRequestedIndicator = dbImport.FieldGetStringTrim("SMUSP");
            }
            #endregion

            #region MILabelCN22Indicator
            if (!dbImport.FieldGetStringTrim("SMMLL").Equals(string.Empty))
            {
                // The MI label CN22 indicator follows the same rule.
                eShipment.MILabelCN22Indicator = "";
            }
            #endregion

            #region SubClassification
            if (!dbImport.FieldGetStringTrim("SMSCF").Equals(string.Empty))
            {
                // Subclassification, cost center and package id are plain text values sent only
                // when non-blank.
                eShipment.SubClassification = dbImport.FieldGetStringTrim("SMSCF");
            }
            #endregion

            #region CostCenter
            if (!dbImport.FieldGetStringTrim("SMPFCC").Equals(string.Empty))
            {
                eShipment.CostCenter = dbImport.FieldGetStringTrim("SMPFCC");
            }
            #endregion

            #region PackageID
            if (!dbImport.FieldGetStringTrim("SMPFPID").Equals(string.Empty))
            {
                eShipment.PackageID = dbImport.FieldGetStringTrim("SMPFPID");
            }
            #endregion

            #region ShipmentIndicationType
            if (!dbImport.FieldGetStringTrim("SMIRI").Equals(string.Empty))
            {
                eShipment.PackageID = dbImport.FieldGetStringTrim("SMIRI");
            }
			#endregion

            #region Shipment Service 
            // Service options are built only when one of these trigger fields is set. The list
            // matches the top-level blocks in getShipmentServiceOptions.
            if (!dbImport.FieldGetStringTrim("SMPFCOFC").Equals(string.Empty) ||
                !dbImport.FieldGetStringTrim("SMPFNONC").Equals(string.Empty) ||
                !dbImport.FieldGetStringTrim("SMPFLDEMAD").Equals(string.Empty) ||
                !dbImport.FieldGetStringTrim("SMPFIFFT").Equals(string.Empty) ||
                !dbImport.FieldGetStringTrim("SMPFDCTY").Equals(string.Empty) ||
                !dbImport.FieldGetStringTrim("SMPFLMCO").Equals(string.Empty) ||
                !dbImport.FieldGetStringTrim("SMPFPNEMA").Equals(string.Empty) ||
                !dbImport.FieldGetStringTrim("SMPFSDI").Equals(string.Empty) ||
                !dbImport.FieldGetStringTrim("SMPFROD").Equals(string.Empty) ||
                !dbImport.FieldGetStringTrim("SMPFICI").Equals(string.Empty) ||
                !dbImport.FieldGetStringTrim("SMPFCIR").Equals(string.Empty) ||
                !dbImport.FieldGetStringTrim("SMPFUCN").Equals(string.Empty) ||
                !dbImport.FieldGetStringTrim("SMPFEFI").Equals(string.Empty) ||
                !dbImport.FieldGetStringTrim("SMPFHFP").Equals(string.Empty) ||
                !dbImport.FieldGetStringTrim("SMPFDAU").Equals(string.Empty) ||
                !dbImport.FieldGetStringTrim("SMPFLFP").Equals(string.Empty) ||
                !dbImport.FieldGetStringTrim("SMPFLFD").Equals(string.Empty)) {
                
                // Only the product table goes to the service options, where it fills the
                // international form products.
                eShipment.ShipmentServiceOptions = getShipmentServiceOptions(dbImport, dbImportProdcut);
            }
            #endregion

            #region Package
            // The package cursor is moved to the first row so that every package row is read,
            // whatever position the table was in.
            dbImportPackage.GoTop();
            List<PackageType> ePackages = new List<PackageType>();
            // One PackageType per row. The loop stops at end of table or when Skip returns false,
            // and an empty package table leaves Package null.
            while (!dbImportPackage.Eof())
            {
                PackageType ePackage = new PackageType();

                // Descrption
                if (!dbImportPackage.FieldGetStringTrim("SMPADE").Equals(string.Empty))
                {
                    ePackage.Description = dbImportPackage.FieldGetStringTrim("SMPADE");
                }

                // PackageingType
                PackagingType ePackageType = new PackagingType();
                // Packaging code is always copied; its description only when non-blank.
                ePackageType.Code = dbImportPackage.FieldGetStringTrim("SMPAPCO");
                if (!dbImportPackage.FieldGetStringTrim("SMPAPDE").Equals(string.Empty))
                {
                    ePackageType.Description = dbImportPackage.FieldGetStringTrim("SMPAPDE");
                }
		        ePackage.Packaging = ePackageType;
	
                // Dimension
                if (!dbImportPackage.FieldGetStringTrim("SMPADIUCO").Equals(string.Empty))
                {
                    // Dimensions are built only when a unit code is set; length, width and height
                    // are copied as read.
                    DimensionsType eDim = new DimensionsType();
                    ShipUnitOfMeasurementType eDimUOM = new ShipUnitOfMeasurementType();
                    eDimUOM.Code = dbImportPackage.FieldGetStringTrim("SMPADIUCO");
                    if (!dbImportPackage.FieldGetStringTrim("SMPADIUDE").Equals(string.Empty))
                    {
                        eDimUOM.Description = dbImportPackage.FieldGetStringTrim("SMPADIUDE");
                    }
                    eDim.UnitOfMeasurement = eDimUOM;
                    eDim.Length = dbImportPackage.FieldGetStringTrim("SMPADILE");
                    eDim.Width = dbImportPackage.FieldGetStringTrim("SMPADIWI");
                    eDim.Height = dbImportPackage.FieldGetStringTrim("SMPADIHE");
                    ePackage.Dimensions = eDim;
                }

                // Package Weight
                if (!dbImportPackage.FieldGetStringTrim("SMPAPWUCO").Equals(string.Empty))
                {
                    // Package weight likewise depends on its unit code; the weight itself is
                    // copied as read.
                    PackageWeightType ePW = new PackageWeightType();
                    ShipUnitOfMeasurementType ePWUOM = new ShipUnitOfMeasurementType();
                    ePWUOM.Code = dbImportPackage.FieldGetStringTrim("SMPAPWUCO");
                    if (!dbImportPackage.FieldGetStringTrim("SMPAPWUDE").Equals(string.Empty))
                    {
                        ePWUOM.Description = dbImportPackage.FieldGetStringTrim("SMPAPWUDE");
                    }
                    ePW.UnitOfMeasurement = ePWUOM;
                    ePW.Weight = dbImportPackage.FieldGetStringTrim("SMPAPWWE");
                    ePackage.PackageWeight = ePW;                    
                }

                // Large Package
                if (!dbImportPackage.FieldGetStringTrim("SMPALPI").Equals(string.Empty))
                {
                    // Large package and additional handling are empty-string indicators.
                    ePackage.LargePackageIndicator = "";
                }
                
                // Reference Number
                if (!dbImportPackage.FieldGetStringTrim("SMPARECO").Equals(string.Empty))
                {
                    // One reference number per package. Unlike the shipment references, the bar
                    // code indicator here carries the column's own value.
                    ReferenceNumberType[] eRefNumber = new ReferenceNumberType[1];
                    ReferenceNumberType eRN = new ReferenceNumberType();
                    eRN.Code = dbImportPackage.FieldGetStringTrim("SMPARECO");
                    eRN.Value = dbImportPackage.FieldGetStringTrim("SMPAREVA");
                    if (!dbImportPackage.FieldGetStringTrim("SMPAREBI").Equals(string.Empty))
                    {
                        eRN.BarCodeIndicator = dbImportPackage.FieldGetStringTrim("SMPAREBI");
                    }
                    eRefNumber[0] = eRN;
                    ePackage.ReferenceNumber = eRefNumber;
                }
                
                // Additional Handling
                if (!dbImportPackage.FieldGetStringTrim("SMPAAHI").Equals(string.Empty))
                {
                    ePackage.AdditionalHandlingIndicator = "";
                }
                
                // Package Service 
                if (!dbImportPackage.FieldGetStringTrim("SMPAOTDT").Equals(string.Empty) ||
                    !dbImportPackage.FieldGetStringTrim("SMPAODTCO").Equals(string.Empty) ||
                    !dbImportPackage.FieldGetStringTrim("SMPAOCOCO").Equals(string.Empty) ||
                    !dbImportPackage.FieldGetStringTrim("SMPAOVCN").Equals(string.Empty) ||
                    !dbImportPackage.FieldGetStringTrim("SMPAOSRI").Equals(string.Empty) ||
                    !dbImportPackage.FieldGetStringTrim("SMPAOPNC").Equals(string.Empty) ||
                    !dbImportPackage.FieldGetStringTrim("SMPAODRS").Equals(string.Empty) ||
                    !dbImportPackage.FieldGetStringTrim("SMPAOUCI").Equals(string.Empty))
                {
                    // The package service options object is created only when one of the eight
                    // trigger columns above is set, and each inner block then checks its own
                    // trigger again.
                    PackageServiceOptionsType ePSO = new PackageServiceOptionsType();

                    // Delivery Confirmation
                    // 03 – Adult Signature Required
                    // 01 – Delivery Confirmation Signature Required
                    // 02 – Indirect Signature Required
                    if (!dbImportPackage.FieldGetStringTrim("SMPAOTDT").Equals(string.Empty))
                    {
                        DeliveryConfirmationType dct = new DeliveryConfirmationType();
                        // Type and number are copied as read; the number column is not checked for
                        // blank.
                        dct.DCISType = dbImportPackage.FieldGetStringTrim("SMPAOTDT");
                        dct.DCISNumber = dbImportPackage.FieldGetStringTrim("SMPAOTDN");
                        ePSO.DeliveryConfirmation = dct;
                    }

                    // Declared Value
                    if (!dbImportPackage.FieldGetStringTrim("SMPAODTCO").Equals(string.Empty))
                    {
                        // Declared value carries a type code and description plus currency and
                        // amount.
                        PackageDeclaredValueType dvt = new PackageDeclaredValueType();
                        DeclaredValueType ddvt = new DeclaredValueType();
                        ddvt.Code = dbImportPackage.FieldGetStringTrim("SMPAODTCO");
                        ddvt.Description = dbImportPackage.FieldGetStringTrim("SMPAODTDE");
                        dvt.Type = ddvt;
                        dvt.CurrencyCode = dbImportPackage.FieldGetStringTrim("SMPAODTCC");
                        dvt.MonetaryValue = dbImportPackage.FieldGetStringTrim("SMPAODTMO");
                        ePSO.DeclaredValue = dvt;
                    }

                    // COD
                    if (!dbImportPackage.FieldGetStringTrim("SMPAOCOCO").Equals(string.Empty))
                    {
                        // Package-level COD uses its own SMPAOCO columns and is separate from the
                        // shipment-level COD in getShipmentServiceOptions.
                        PSOCODType codt = new PSOCODType();
                        codt.CODFundsCode = dbImportPackage.FieldGetStringTrim("SMPAOCOCO");
                        CurrencyMonetaryType cmt = new CurrencyMonetaryType();
                        cmt.CurrencyCode = dbImportPackage.FieldGetStringTrim("SMPAOCOCC");
                        cmt.MonetaryValue = dbImportPackage.FieldGetStringTrim("SMPAOCOMO");
                        codt.CODAmount = cmt;
                        ePSO.COD = codt;
                    }

                    // Verbal Confirmation
                    if (!dbImportPackage.FieldGetStringTrim("SMPAOVCN").Equals(string.Empty))
                    {
                        // Verbal confirmation sends only a contact name, taken from its trigger
                        // column.
                        VerbalConfirmationType vct = new VerbalConfirmationType();
                        ContactInfoType cit = new ContactInfoType();
                        cit.Name = dbImportPackage.FieldGetStringTrim("SMPAOVCN");
                        vct.ContactInfo = cit;
                        ePSO.VerbalConfirmation = vct;
                    }

                    // Shipper Release
                    if (!dbImportPackage.FieldGetStringTrim("SMPAOSRI").Equals(string.Empty))
                    {
                        // Shipper release is an empty-string indicator.
                        ePSO.ShipperReleaseIndicator = "";
                    }

                    //Pack Notification
                    if (!dbImportPackage.FieldGetStringTrim("SMPAOPNC").Equals(string.Empty))
                    {
                        // A single notification object rather than an array, with one e-mail
                        // address and the remaining detail columns copied as read.
                        PSONotificationType psn = new PSONotificationType();
                        psn.NotificationCode = dbImportPackage.FieldGetStringTrim("SMPAOPNC");
                        EmailDetailsType mail = new EmailDetailsType();
                        string[] eEMailAddresses = { dbImportPackage.FieldGetStringTrim("SMPAOPNE") };
                        mail.EMailAddress = eEMailAddresses;
                        mail.UndeliverableEMailAddress = dbImportPackage.FieldGetStringTrim("SMPAOPNU");
                        mail.FromEMailAddress = dbImportPackage.FieldGetStringTrim("SMPAOPNF");
                        mail.FromName = dbImportPackage.FieldGetStringTrim("SMPAOPNR");
                        mail.Memo = dbImportPackage.FieldGetStringTrim("SMPAOPNM");
                        mail.Subject = dbImportPackage.FieldGetStringTrim("SMPAOPNS");
                        mail.SubjectCode = dbImportPackage.FieldGetStringTrim("SMPAOPNO");
                        psn.EMail = mail;
                        ePSO.Notification = psn;
                    }

                    // Dry Ice
                    if (!dbImportPackage.FieldGetStringTrim("SMPAODRS").Equals(string.Empty))
                    {
                        // Dry ice is keyed on the regulation set; weight unit code, description
                        // and weight are copied, and the medical-use flag becomes an indicator.
                        DryIceType dit = new DryIceType();
                        dit.RegulationSet = dbImportPackage.FieldGetStringTrim("SMPAODRS");
                        DryIceWeightType diwt = new DryIceWeightType();
                        ShipUnitOfMeasurementType diuot = new ShipUnitOfMeasurementType();
                        diuot.Code = dbImportPackage.FieldGetStringTrim("SMPAODRC");
                        diuot.Description = dbImportPackage.FieldGetStringTrim("SMPAODRD");
                        diwt.UnitOfMeasurement = diuot;
                        diwt.Weight= dbImportPackage.FieldGetStringTrim("SMPAODRW");
                        dit.DryIceWeight = diwt;
                        if (!dbImportPackage.FieldGetStringTrim("SMPAODRM").Equals(string.Empty))
                        {
                            dit.MedicalUseIndicator = "";
                        }
                        ePSO.DryIce = dit;
                    }

                    // UPS Premium care
                    if (!dbImportPackage.FieldGetStringTrim("SMPAOUCI").Equals(string.Empty))
                    {
                        // Premium care indicator for the package.
                        ePSO.UPSPremiumCareIndicator = "";
                    }

                    // Attached only inside the trigger check, so packages without any option keep
                    // this null.
                    ePackage.PackageServiceOptions = ePSO;
                }

                // Commodity
                if (!dbImportPackage.FieldGetStringTrim("SMPACOFC").Equals(string.Empty))
                {
                    // Commodity is keyed on the freight class; NMFC prime and sub codes are copied
                    // as read.
                    CommodityType eCommod = new CommodityType();
                    eCommod.FreightClass = dbImportPackage.FieldGetStringTrim("SMPACOFC");
                    NMFCType enmfc = new NMFCType();
                    enmfc.PrimeCode = dbImportPackage.FieldGetStringTrim("SMPACOPC");
                    enmfc.SubCode= dbImportPackage.FieldGetStringTrim("SMPACOSC");
                    eCommod.NMFC = enmfc;
                    ePackage.Commodity = eCommod;
                }
            
                // Added before advancing, so the last row is kept even when Skip fails.
                ePackages.Add(ePackage);
                // naechste Record
                if (!dbImportPackage.Skip()) 
                {
                    break;
                }
            }
            if (ePackages.Count > 0)
            {
                // Copied into an array in row order.
                PackageType[] ePackArr = new PackageType[ePackages.Count];
                int cp = 0;
                foreach (PackageType ep in ePackages)
                {
                    ePackArr[cp] = ep;
                    cp++;
                }
                eShipment.Package = ePackArr;
            }
            #endregion

            // Returned to the constructor, which attaches it to the request.
            return eShipment;
        }
        #endregion               

        /// <summary>
        /// Runs one full send inside the constructor. All file names are appended directly to
        /// uebergabePfad, so it must end with a directory separator. The order is fixed: open the
        /// tables, build the security header and the request from the current header row, then
        /// inside the try write the request XML, call ProcessShipment, write the reply XML and copy
        /// its results to the export tables and files. Errors before the try, such as a failed
        /// connection, a missing table or a bad CN22 quantity, leave the constructor uncaught.
        /// </summary>
        public ShipService(string url, string uebergabePfad, string importDatei, string exportDatei, string accessLicenseNumber, string upsUsername, string upsPassword, string proxyAdresse, string proxyUser, string proxyPw, string importDateiProduct, string importDateiPackage, string exportDateiPackage, string exportDateiAlert)
        {
            // Splash
            SplashFenster spWindow = new SplashFenster();
            // The window title is set from a fixed text and the window is shown before any
            // database work starts.
            spWindow.Text = "Cyvavo Informatik UPS WebService";
            spWindow.Show();
            // DoEvents lets the window paint now; without it the splash would stay blank while the
            // constructor blocks on the database and the web call.
            System.Windows.Forms.Application.DoEvents();
            
            AdsConnection connection = new AdsConnection();
            // Uses the local Advantage engine rather than a server, with CDX-type tables and
            // compatible locking, on the transfer folder.
            connection.ConnectionString =
                   "Data Source =" + uebergabePfad + ";"
                 + "Advantage Server Type =ADS_LOCAL_SERVER;"
                 + "Advantage Table Type =ADS_CDX;"
                 + "LockMode=ADS_COMPATIBLE_LOCKING";
            // Opened before any table handle is created, since each AdsDbServer is constructed on
            // this connection.
            connection.Open();

            AdsDbServer dbImport = new AdsDbServer(uebergabePfad + importDatei, connection);
            // Only the row under the cursor after GoTop, the first, is used; nothing moves
            // dbImport afterwards, so one run sends exactly one shipment.
            dbImport.GoTop();
            // Product and package tables are positioned to their first row by the builders
            // themselves.
            AdsDbServer dbImportProduct = new AdsDbServer(uebergabePfad + importDateiProduct, connection);
            AdsDbServer dbImportPackage = new AdsDbServer(uebergabePfad + importDateiPackage, connection);
            // Security Object
            UPSSecurity security = new UPSSecurity();
            // Create the UsernameToken
            UPSSecurityUsernameToken upsSecurityUsernameToken = new UPSSecurityUsernameToken();
            // The username token and the access license number form the UPSSecurity header, which
            // is set on the proxy before the call.
            upsSecurityUsernameToken.Username = upsUsername;
            upsSecurityUsernameToken.Password = upsPassword;
            security.UsernameToken = upsSecurityUsernameToken;

            // Create the ServiceAccessToken
            UPSSecurityServiceAccessToken upsServiceAccessToken = new UPSSecurityServiceAccessToken();
            upsServiceAccessToken.AccessLicenseNumber = accessLicenseNumber;
            security.ServiceAccessToken = upsServiceAccessToken;
                        
            // Objekt registrieren
            UpsService.ShipWebReference.ShipService service = new UpsService.ShipWebReference.ShipService();
                         
            // Create the Request
            ShipmentRequest request = new ShipmentRequest();
            // The request is assembled in this order; an exception in any builder leaves the
            // constructor before the try.
            request.Request = GetRequest(dbImport);
                         
            // Create the Shipment
            request.Shipment = GetShipmentType(dbImport, dbImportProduct, dbImportPackage);
                        
            // Create the LabelSpecification
            request.LabelSpecification = GetLabel(dbImport);
                        
            // Create the ReceiptSpecification
            if (!dbImport.FieldGetStringTrim("RSIFCO").Equals(string.Empty))
            {
                // The receipt specification is only added when its image format code is set.
                request.ReceiptSpecification = GetReceipt(dbImport);
            }
            
            // Security Objekt setzen           
            service.UPSSecurityValue = security;
            // Credentials für NTLM-Authetifizierung
            service.Credentials = CredentialCache.DefaultCredentials;
            // Proxyserver setzen, falls leer ist der der Default relevant, oder irgendeiner wenn der auch leer ist sol er nur Local rechnen
            service.Proxy = (proxyAdresse.Equals(string.Empty)) ? WebRequest.GetSystemWebProxy() : new WebProxy(proxyAdresse, true);
            // Credentials für den Proxyserver
            service.Proxy.Credentials = (proxyUser.Equals(string.Empty)) ? CredentialCache.DefaultCredentials : new NetworkCredential(proxyUser, proxyPw);
            // Service URL
            service.Url = url;
                        
            // Export
            AdsDbServer dbExport = new AdsDbServer(uebergabePfad + exportDatei, connection);
            // Three export tables: dbExport gets one row per run, dbExportPackage one row per
            // package result, and dbExportAlert one row per alert.
            AdsDbServer dbExportPackage = new AdsDbServer(uebergabePfad + exportDateiPackage, connection);
            AdsDbServer dbExportAlert = new AdsDbServer(uebergabePfad + exportDateiAlert, connection);
                        
            // Everything from writing the request file to the last export field runs inside this
            // try, so SOAP faults and other exceptions become an ERRMESS row instead of escaping.
            try
            {
                // The request is serialized before sending, so its XML is on disk even if the call
                // fails.
                XmlSerializer serializer = new XmlSerializer(typeof(ShipmentRequest));
                XmlWriterSettings settings = new XmlWriterSettings();
                settings.Indent = true;
                // The file name is fixed, so each run overwrites the previous request file in the
                // transfer folder.
                XmlWriter writer = XmlWriter.Create(uebergabePfad + "ShipmentRequestSend.xml");
                serializer.Serialize(writer, request);
                writer.Close();

                // call the method...
                ShipmentResponse serviceResponse = service.ProcessShipment(request);

                // save response
                serializer = new XmlSerializer(typeof(ShipmentResponse));
                // The reply is saved the same way, overwriting the previous reply file.
                writer = XmlWriter.Create(uebergabePfad + "ShipmentRequestReturn.xml");
                serializer.Serialize(writer, serviceResponse);
                writer.Close();
                // Response
                dbExport.Append();
                // The row appended just before holds every following dbExport field, starting with
                // the response status code and description.
                dbExport.FieldputString("RERSCO", serviceResponse.Response.ResponseStatus.Code);
                dbExport.FieldputString("RERSDE", serviceResponse.Response.ResponseStatus.Description);
                // Alert
                if (serviceResponse.Response.Alert != null) {
                    // Each alert gets its own row in the alert table; a reply without alerts
                    // writes none.
                    for (int k = 0; k < serviceResponse.Response.Alert.Length; k++) {
                        dbExportAlert.Append();
                        dbExportAlert.FieldputString("RERSALCO", serviceResponse.Response.Alert[k].Code);
                        dbExportAlert.FieldputString("RERSALDE", serviceResponse.Response.Alert[k].Description);
                    }
                }
                // TRCC
                if (serviceResponse.Response.TransactionReference != null && serviceResponse.Response.TransactionReference.CustomerContext != null){
                    // Written only when the reply carries a transaction reference with a customer
                    // context; GetRequest sends one when TRCC is set.
                    dbExport.FieldputString("RERSTRCC", serviceResponse.Response.TransactionReference.CustomerContext);
                }
                
                // RSRSC
                // RCHAR
                if (serviceResponse.ShipmentResults.ShipmentCharges.RateChart != null){
                    // Each optional charge part is written only when present in the reply,
                    // starting with the rate chart.
                    dbExport.FieldputString("RESRSCRC", serviceResponse.ShipmentResults.ShipmentCharges.RateChart);
                }
                // TRACH
                if (serviceResponse.ShipmentResults.ShipmentCharges.TransportationCharges != null)
                {
                    // Transportation charges fill the currency and amount columns.
                    dbExport.FieldputString("RESRSCTCCC", serviceResponse.ShipmentResults.ShipmentCharges.TransportationCharges.CurrencyCode);
                    dbExport.FieldputString("RESRSCTCMV", serviceResponse.ShipmentResults.ShipmentCharges.TransportationCharges.MonetaryValue);
                }
                // ACCH
                if (serviceResponse.ShipmentResults.ShipmentCharges.AccessorialCharges != null)
                {
                    // Only the first entry of the accessorial array is exported; code, description
                    // and subtype are guarded, while currency and amount are written as received.
                    if (serviceResponse.ShipmentResults.ShipmentCharges.AccessorialCharges[0].Code != null)
                    {
                        dbExport.FieldputString("RESRSCACCO", serviceResponse.ShipmentResults.ShipmentCharges.AccessorialCharges[0].Code);
                    }
                    if (serviceResponse.ShipmentResults.ShipmentCharges.AccessorialCharges[0].Description != null)
                    {
                        dbExport.FieldputString("RESRSCACDE", serviceResponse.ShipmentResults.ShipmentCharges.AccessorialCharges[0].Description);
                    }
                    dbExport.FieldputString("RESRSCACCC", serviceResponse.ShipmentResults.ShipmentCharges.AccessorialCharges[0].CurrencyCode);
                    dbExport.FieldputString("RESRSCACMV", serviceResponse.ShipmentResults.ShipmentCharges.AccessorialCharges[0].MonetaryValue);
                    if (serviceResponse.ShipmentResults.ShipmentCharges.AccessorialCharges[0].SubType != null)
                    {
                        dbExport.FieldputString("RESRSCACST", serviceResponse.ShipmentResults.ShipmentCharges.AccessorialCharges[0].SubType);
                    }
                }
                // SUCH
                if (serviceResponse.ShipmentResults.ShipmentCharges.SurCharges != null)
                {
                    // Surcharges are handled like accessorials: only the first entry is exported.
                    if (serviceResponse.ShipmentResults.ShipmentCharges.SurCharges[0].Code != null)
                    {
                        dbExport.FieldputString("RESRSCSCCO", serviceResponse.ShipmentResults.ShipmentCharges.SurCharges[0].Code);
                    }
                    if (serviceResponse.ShipmentResults.ShipmentCharges.SurCharges[0].Description != null)
                    {
                        dbExport.FieldputString("RESRSCSCDE", serviceResponse.ShipmentResults.ShipmentCharges.SurCharges[0].Description);
                    }
                    dbExport.FieldputString("RESRSCSCCC", serviceResponse.ShipmentResults.ShipmentCharges.SurCharges[0].CurrencyCode);
                    dbExport.FieldputString("RESRSCSCMV", serviceResponse.ShipmentResults.ShipmentCharges.SurCharges[0].MonetaryValue);
                    if (serviceResponse.ShipmentResults.ShipmentCharges.SurCharges[0].SubType != null)
                    {
                        dbExport.FieldputString("RESRSCSCST", serviceResponse.ShipmentResults.ShipmentCharges.SurCharges[0].SubType);
                    }
                }
                // SOCH        
                if (serviceResponse.ShipmentResults.ShipmentCharges.ServiceOptionsCharges != null)
                {
                    // Service options charges: currency and amount are each written only when
                    // non-null.
                    if (serviceResponse.ShipmentResults.ShipmentCharges.ServiceOptionsCharges.CurrencyCode != null)
                    {
                        dbExport.FieldputString("RESRSCSOCC", serviceResponse.ShipmentResults.ShipmentCharges.ServiceOptionsCharges.CurrencyCode);
                    }
                    if (serviceResponse.ShipmentResults.ShipmentCharges.ServiceOptionsCharges.MonetaryValue != null)
                    {
                        dbExport.FieldputString("RESRSCSOMV", serviceResponse.ShipmentResults.ShipmentCharges.ServiceOptionsCharges.MonetaryValue);
                    }
                }
                // TOCH
                if (serviceResponse.ShipmentResults.ShipmentCharges.TotalCharges != null)
                {
                    // Total charges go into the RESRSCTO columns.
                    dbExport.FieldputString("RESRSCTOCC", serviceResponse.ShipmentResults.ShipmentCharges.TotalCharges.CurrencyCode);
                    dbExport.FieldputString("RESRSCTOMV", serviceResponse.ShipmentResults.ShipmentCharges.TotalCharges.MonetaryValue);
                }
                // RNC
                if (serviceResponse.ShipmentResults.NegotiatedRateCharges != null)
                {
                    // ACCH
                    if (serviceResponse.ShipmentResults.NegotiatedRateCharges.AccessorialCharges != null)
                    {
                        // Negotiated rate charges use the RESRNC column family and the same
                        // first-entry rule.
                        if (serviceResponse.ShipmentResults.NegotiatedRateCharges.AccessorialCharges[0].Code != null)
                        {
                            dbExport.FieldputString("RESRNCACCO", serviceResponse.ShipmentResults.NegotiatedRateCharges.AccessorialCharges[0].Code);
                        }
                        if (serviceResponse.ShipmentResults.NegotiatedRateCharges.AccessorialCharges[0].Description != null)
                        {
                            dbExport.FieldputString("RESRNCACDE", serviceResponse.ShipmentResults.NegotiatedRateCharges.AccessorialCharges[0].Description);
                        }
                        dbExport.FieldputString("RESRNCACCC", serviceResponse.ShipmentResults.NegotiatedRateCharges.AccessorialCharges[0].CurrencyCode);
                        dbExport.FieldputString("RESRNCACMV", serviceResponse.ShipmentResults.NegotiatedRateCharges.AccessorialCharges[0].MonetaryValue);
                        if (serviceResponse.ShipmentResults.NegotiatedRateCharges.AccessorialCharges[0].SubType != null)
                        {
                            dbExport.FieldputString("RESRNCACST", serviceResponse.ShipmentResults.NegotiatedRateCharges.AccessorialCharges[0].SubType);
                        }
                    }
                    // SUCH
                    if (serviceResponse.ShipmentResults.NegotiatedRateCharges.SurCharges != null)
                    {
                        if (serviceResponse.ShipmentResults.NegotiatedRateCharges.SurCharges[0].Code != null)
                        {
                            // Negotiated surcharges go into the RESRNC columns, like the accessorials.
                            dbExport.FieldputString("RESRNCSCCO", serviceResponse.ShipmentResults.NegotiatedRateCharges.SurCharges[0].Code);
                        }
                        if (serviceResponse.ShipmentResults.NegotiatedRateCharges.SurCharges[0].Description != null)
                        {
                            dbExport.FieldputString("RESRNCSCDE", serviceResponse.ShipmentResults.NegotiatedRateCharges.SurCharges[0].Description);
                        }
                        dbExport.FieldputString("RESRNCSCCC", serviceResponse.ShipmentResults.NegotiatedRateCharges.SurCharges[0].CurrencyCode);
                        dbExport.FieldputString("RESRNCSCMV", serviceResponse.ShipmentResults.NegotiatedRateCharges.SurCharges[0].MonetaryValue);
                        if (serviceResponse.ShipmentResults.NegotiatedRateCharges.SurCharges[0].SubType != null)
                        {
                            dbExport.FieldputString("RESRNCSCST", serviceResponse.ShipmentResults.NegotiatedRateCharges.SurCharges[0].SubType);
                        }
                    }
                    // TRCC
                    if (serviceResponse.ShipmentResults.NegotiatedRateCharges.TransportationCharges != null)
                    {
                        // Negotiated transportation charges fill their own currency and amount
                        // columns.
                        dbExport.FieldputString("RESRNCTCCC", serviceResponse.ShipmentResults.NegotiatedRateCharges.TransportationCharges.CurrencyCode);
                        dbExport.FieldputString("RESRNCTCMV", serviceResponse.ShipmentResults.NegotiatedRateCharges.TransportationCharges.MonetaryValue);
                    }
                    // TOCH
                    if (serviceResponse.ShipmentResults.NegotiatedRateCharges.TotalCharge != null)
                    {
                        // The negotiated member is named TotalCharge, not TotalCharges as in the
                        // standard shipment charges.
                        dbExport.FieldputString("RESRNCTOCC", serviceResponse.ShipmentResults.NegotiatedRateCharges.TotalCharge.CurrencyCode);
                        dbExport.FieldputString("RESRNCTOMV", serviceResponse.ShipmentResults.NegotiatedRateCharges.TotalCharge.MonetaryValue);
                    }
                }
                // FSDATA
                if (serviceResponse.ShipmentResults.FRSShipmentData != null)
                {                    
                    // GROSS
                    if (serviceResponse.ShipmentResults.FRSShipmentData.TransportationCharges.GrossCharge != null)
                    {                     
                        // FRS shipment data: gross charge, discount amount, discount percentage
                        // and net charge each have their own columns and are written only when
                        // present.
                        dbExport.FieldputString("RESRFDTGCC", serviceResponse.ShipmentResults.FRSShipmentData.TransportationCharges.GrossCharge.CurrencyCode);
                        dbExport.FieldputString("RESRFDTGCM", serviceResponse.ShipmentResults.FRSShipmentData.TransportationCharges.GrossCharge.MonetaryValue);
                    }
                    // DISCOUNT
                    if (serviceResponse.ShipmentResults.FRSShipmentData.TransportationCharges.DiscountAmount !=null )
                    {
                        dbExport.FieldputString("RESRFDTDCC", serviceResponse.ShipmentResults.FRSShipmentData.TransportationCharges.DiscountAmount.CurrencyCode);
                        dbExport.FieldputString("RESRFDTDCM", serviceResponse.ShipmentResults.FRSShipmentData.TransportationCharges.DiscountAmount.MonetaryValue);
                    }
                    // DISCOUNT
                    if (serviceResponse.ShipmentResults.FRSShipmentData.TransportationCharges.DiscountPercentage != null)
                    {
                        // The discount percentage is written as received text.
                        dbExport.FieldputString("RESRFDTDPC", serviceResponse.ShipmentResults.FRSShipmentData.TransportationCharges.DiscountPercentage);
                    }
                    // DISCOUNT
                    if (serviceResponse.ShipmentResults.FRSShipmentData.TransportationCharges.NetCharge != null)
                    {
                        // The net charge has columns of its own, beside the discount amount.
                        dbExport.FieldputString("RESRFDTNCC", serviceResponse.ShipmentResults.FRSShipmentData.TransportationCharges.NetCharge.CurrencyCode);
                        dbExport.FieldputString("RESRFDTNCM", serviceResponse.ShipmentResults.FRSShipmentData.TransportationCharges.NetCharge.MonetaryValue);
                    }
                }
                // BW
                dbExport.FieldputString("RESRBWUMCO", serviceResponse.ShipmentResults.BillingWeight.UnitOfMeasurement.Code);
                // Billing weight unit code and weight are written without a check; only the
                // description is guarded.
                if (serviceResponse.ShipmentResults.BillingWeight.UnitOfMeasurement.Description != null)
                {
                    dbExport.FieldputString("RESRBWUMDE", serviceResponse.ShipmentResults.BillingWeight.UnitOfMeasurement.Description);
                }
                dbExport.FieldputString("RESRBWWE", serviceResponse.ShipmentResults.BillingWeight.Weight);

                // SIN
                if (serviceResponse.ShipmentResults.ShipmentIdentificationNumber != null)
                {
                    // The shipment identification number is also the prefix for the shipment-level
                    // file names written further down.
                    dbExport.FieldputString("RESRSN", serviceResponse.ShipmentResults.ShipmentIdentificationNumber);
                }

                // PACK
                if (serviceResponse.ShipmentResults.PackageResults.Length > 0)
                {
                    // i is the package counter placed in every file name of this loop.
                    int i = 1;
                    foreach (PackageResultsType packType in serviceResponse.ShipmentResults.PackageResults)
                    {
                        // TrackNumber
                        dbExportPackage.Append();
                        // Each package result appends one row to the package export table,
                        // starting with its tracking number.
                        dbExportPackage.FieldputString("RESRPRTN", packType.TrackingNumber);

                        // Accessorial Charges 
                        if (packType.Accessorial != null)
                        {
                            // Only the first accessorial per package is exported.
                            dbExportPackage.FieldputString("RESRPRAAC", packType.Accessorial[0].Code);
                            if (packType.Accessorial[0].Description != null)
                            {
                                dbExportPackage.FieldputString("RESRPRAAD", packType.Accessorial[0].Description);
                            }
                        }

                        // Service Option Charges 
                        if (packType.ServiceOptionsCharges != null)
                        {
                            // Package service option charges fill currency and amount columns.
                            dbExportPackage.FieldputString("RESRPRSOC", packType.ServiceOptionsCharges.CurrencyCode);
                            dbExportPackage.FieldputString("RESRPRSOM", packType.ServiceOptionsCharges.MonetaryValue);
                        }
                        
                        // Shipping Label image Code, format Code and Bytes                        
                        if (packType.ShippingLabel != null)
                        {
                            // Label format code and description come first; the image, signature
                            // image and PDF417 data are each saved to a file whose name is written
                            // into the row.
                            dbExportPackage.FieldputString("RESRPRSIC", packType.ShippingLabel.ImageFormat.Code);
                            if (packType.ShippingLabel.ImageFormat.Description != null)
                            {
                                dbExportPackage.FieldputString("RESRPRSID", packType.ShippingLabel.ImageFormat.Description);
                            }
                            if (packType.ShippingLabel.GraphicImage != null)
                            {
                                // The name is tracking number, P, the counter, SLG. and the format
                                // code: tracking number T123 with counter 1 and format GIF gives
                                // T123P1SLG.GIF in the transfer folder.
                                string eDateiNamePLG = packType.TrackingNumber + "P" + i.ToString() + "SLG." + packType.ShippingLabel.ImageFormat.Code;
                                dbExportPackage.FieldputString("RESRPRSIG", eDateiNamePLG);
                                
                                // The image arrives as Base64 text; invalid text makes
                                // FromBase64String throw FormatException, which the general catch
                                // below turns into an ERRMESS row.
                                byte[] eBytesPLG = System.Convert.FromBase64String(packType.ShippingLabel.GraphicImage);
                                if (packType.ShippingLabel.ImageFormat.Code.Equals("GIF"))
                                {
                                    // GIF labels are decoded with System.Drawing and saved again
                                    // as GIF; the memory stream is disposed after the save.
                                    using (MemoryStream mStrem = new MemoryStream(eBytesPLG, 0, eBytesPLG.Length))
                                    {
                                        Image eBMPPLG = Image.FromStream(mStrem, true);
                                        eBMPPLG.Save(uebergabePfad + eDateiNamePLG, System.Drawing.Imaging.ImageFormat.Gif);
                                    }
                                }
                                else
                                {
                                    // Any other format is written as the raw decoded bytes,
                                    // replacing a file of the same name.
                                    FileStream fsPLG = File.Create(uebergabePfad + eDateiNamePLG, eBytesPLG.Length);
                                    fsPLG.Write(eBytesPLG, 0, eBytesPLG.Length);
                                    fsPLG.Close();
                                }
                            }
                            // Shipping Label International Signature image Code, format Code and Bytes
                            if (packType.ShippingLabel.InternationalSignatureGraphicImage != null)
                            {
                                // The signature image uses the label's format code as extension
                                // with the SLI suffix, and is always written raw.
                                string eDateiNamePLR = packType.TrackingNumber + "P" + i.ToString() + "SLI." + packType.ShippingLabel.ImageFormat.Code;
                                dbExportPackage.FieldputString("RESRPRSII", eDateiNamePLR);
                                byte[] eBytesPLR = System.Convert.FromBase64String(packType.ShippingLabel.InternationalSignatureGraphicImage);
                                FileStream fsPLR = File.Create(uebergabePfad + eDateiNamePLR, eBytesPLR.Length);
                                fsPLR.Write(eBytesPLR, 0, eBytesPLR.Length);
                                fsPLR.Close();
                            }

                            // Shipping Label PDF417 code, format Code and Bytes
                            if (packType.ShippingLabel.PDF417 != null)
                            {
                                // PDF417 data is saved with the SLP suffix and a fixed .pdf
                                // extension.
                                string eDateiNamePP4 = packType.TrackingNumber + "P" + i.ToString() + "SLP." + "pdf";
                                dbExportPackage.FieldputString("RESRPRSIP", eDateiNamePP4);
                                byte[] eBytesPP4 = System.Convert.FromBase64String(packType.ShippingLabel.PDF417);
                                FileStream fsPP4 = File.Create(uebergabePfad + eDateiNamePP4, eBytesPP4.Length);
                                fsPP4.Write(eBytesPP4, 0, eBytesPP4.Length);
                                fsPP4.Close();                          
                            }
                        }

                        // Shipping Receipt (POD)image Code, format Code and Bytes
                        if (packType.ShippingReceipt != null)
                        {
                            // Format Code
                            dbExportPackage.FieldputString("RESRPRRIC", packType.ShippingReceipt.ImageFormat.Code);
                            // Format description
                            if (packType.ShippingReceipt.ImageFormat.Description != null)
                            {
                                dbExportPackage.FieldputString("RESRPRRID", packType.ShippingReceipt.ImageFormat.Description);
                            }
                            // FIle Name&Way
                            string eDateiNamePRG = packType.TrackingNumber + "S" + i.ToString() + "SR." + "html";
                            // The receipt is saved as T123S1SR.html for tracking number T123 and
                            // counter 1, always with an html extension whatever its format code
                            // says.
                            dbExportPackage.FieldputString("RESRPRRIG", eDateiNamePRG);
                            // Save to File
                            byte[] eBytesPRI = System.Convert.FromBase64String(packType.ShippingReceipt.GraphicImage);
                            // Written raw after Base64 decoding.
                            FileStream fsPRI = File.Create(uebergabePfad + eDateiNamePRG, eBytesPRI.Length);
                            fsPRI.Write(eBytesPRI, 0, eBytesPRI.Length);
                            fsPRI.Close();
                        }

                        // Form 
                        if (packType.Form != null)
                        {
                            // Form Code
                            // Format Description
                            dbExportPackage.FieldputString("RESRPRFOC", packType.Form.Code);
                            // The form description is written without a null check, unlike most
                            // descriptions here.
                            dbExportPackage.FieldputString("RESRPRFOD", packType.Form.Description);

                            // Format Code
                            // Format Description
                            if (packType.Form.Image != null && packType.Form.Image.ImageFormat != null)
                            {
                                // Form image format code and description are written when the form
                                // has an image with a format.
                                dbExportPackage.FieldputString("RESRPRFIC", packType.Form.Image.ImageFormat.Code);
                                if (packType.Form.Image.ImageFormat.Description != null)
                                {
                                    dbExportPackage.FieldputString("RESRPRFID", packType.Form.Image.ImageFormat.Description);
                                }
                            }
                            // FIle Name&Way Images
                            // Format Code
                            dbExportPackage.FieldputString("RESRPRFIC", packType.Form.Code);
                            if (packType.Form.Image != null)
                            {
                                dbExportPackage.FieldputString("RESRPRFIC", packType.Form.Image.ImageFormat.Code);
                            }
                            if (packType.Form.Image != null)
                            {
                                // The form file takes the form code as extension: T123P1FO.
                                // followed by that code for tracking number T123 and counter 1.
                                string eDateiNamePRFG = packType.TrackingNumber + "P" + i.ToString() + "FO." + packType.Form.Code;
                                dbExportPackage.FieldputString("RESRPRFIG", eDateiNamePRFG);
                                // Save to File
                                byte[] eBytesPRFI = System.Convert.FromBase64String(packType.Form.Image.GraphicImage);
                                FileStream fsPRFI = File.Create(uebergabePfad + eDateiNamePRFG, eBytesPRFI.Length);
                                fsPRFI.Write(eBytesPRFI, 0, eBytesPRFI.Length);
                                fsPRFI.Close();
                            }
                            if (packType.Form.FormGroupId != null)
                            {
                                // Form group id and name are copied when present.
                                dbExportPackage.FieldputString("RESRPRFFG", packType.Form.FormGroupId);
                            }
                            // Form group IdName
                            if (packType.Form.FormGroupIdName != null)
                            {
                                dbExportPackage.FieldputString("RESRPRFFN", packType.Form.FormGroupIdName);
                            }                           
                        }
                    }
                }

                
                // CRIF
                if (serviceResponse.ShipmentResults.ControlLogReceipt != null)
                {
                    // Only the first control log receipt is exported.
                    dbExport.FieldputString("RESRCRIFCO", serviceResponse.ShipmentResults.ControlLogReceipt[0].ImageFormat.Code);
                    if (serviceResponse.ShipmentResults.ControlLogReceipt[0].ImageFormat.Description != null)
                    {
                        dbExport.FieldputString("RESRCRIFDE", serviceResponse.ShipmentResults.ControlLogReceipt[0].ImageFormat.Description);
                    }
                    // File name is the shipment id, CLR. and the format code: shipment id S1 with
                    // format HTML gives S1CLR.HTML.
                    string eDateiNameRCRIF = serviceResponse.ShipmentResults.ShipmentIdentificationNumber + "CLR." + serviceResponse.ShipmentResults.ControlLogReceipt[0].ImageFormat.Code;
                    dbExport.FieldputString("RESRCRIFDG", eDateiNameRCRIF);
                    byte[] eBytesRCRIF = System.Convert.FromBase64String(serviceResponse.ShipmentResults.ControlLogReceipt[0].GraphicImage);
                    FileStream fsRCRIF = File.Create(uebergabePfad + eDateiNameRCRIF, eBytesRCRIF.Length);
                    fsRCRIF.Write(eBytesRCRIF, 0, eBytesRCRIF.Length);
                    fsRCRIF.Close();
                }
                
                // RFO
                if (serviceResponse.ShipmentResults.Form != null)
                {
                    // The shipment-level form writes code, optional description, image and group
                    // data into the RESRFO columns.
                    dbExport.FieldputString("RESRFOCO", serviceResponse.ShipmentResults.Form.Code);
                    if (serviceResponse.ShipmentResults.Form.Description != null) 
                    {
                        dbExport.FieldputString("RESRFODE", serviceResponse.ShipmentResults.Form.Description);
                    }
                    // FOIM
                    if (serviceResponse.ShipmentResults.Form.Image != null)
                    {
                        dbExport.FieldputString("RESRFOIMFC", serviceResponse.ShipmentResults.Form.Image.ImageFormat.Code);
                        if (serviceResponse.ShipmentResults.Form.Image.ImageFormat.Description != null) 
                        {
                            dbExport.FieldputString("RESRFOIMFD", serviceResponse.ShipmentResults.Form.Image.ImageFormat.Description);
                        }
                        // Named shipment id, FO. and the image format code, then decoded and
                        // written raw.
                        string eDateiNameFOIM = serviceResponse.ShipmentResults.ShipmentIdentificationNumber + "FO." + serviceResponse.ShipmentResults.Form.Image.ImageFormat.Code;
                        dbExport.FieldputString("RESRFOIMFG", eDateiNameFOIM);
                        byte[] eBytesFOIM = System.Convert.FromBase64String(serviceResponse.ShipmentResults.Form.Image.GraphicImage);
                        FileStream fsFOIM = File.Create(uebergabePfad + eDateiNameFOIM, eBytesFOIM.Length);
                        fsFOIM.Write(eBytesFOIM, 0, eBytesFOIM.Length);
                        fsFOIM.Close();
                    }
                    // FOFI
                    if (serviceResponse.ShipmentResults.Form.FormGroupId != null) 
                    {
                        // Form group id and name are copied when present.
                        dbExport.FieldputString("RESRFOFI", serviceResponse.ShipmentResults.Form.FormGroupId);
                    }
                    // FON
                    if (serviceResponse.ShipmentResults.Form.FormGroupIdName != null)
                    {
                        dbExport.FieldputString("RESRFOFN", serviceResponse.ShipmentResults.Form.FormGroupIdName);
                    }
                }
                // COTPI
                if (serviceResponse.ShipmentResults.CODTurnInPage != null)
                {
                    // COD turn-in page: format code and description, then the page itself saved to
                    // a file.
                    dbExport.FieldputString("RESRCOIICO", serviceResponse.ShipmentResults.CODTurnInPage.Image.ImageFormat.Code);
                    if (serviceResponse.ShipmentResults.CODTurnInPage.Image.ImageFormat.Description != null)
                    {
                        dbExport.FieldputString("RESRCOIIDE", serviceResponse.ShipmentResults.CODTurnInPage.Image.ImageFormat.Description);
                    }
                    // COTPII
                    string eDateiNameCOTPI = serviceResponse.ShipmentResults.ShipmentIdentificationNumber + "COD" + ".html";
                    // For shipment S1 the file is S1COD.html, whatever the format code.
                    dbExport.FieldputString("RESRCOIIDG", eDateiNameCOTPI);
                    byte[] eBytesCOTPI = System.Convert.FromBase64String(serviceResponse.ShipmentResults.CODTurnInPage.Image.GraphicImage);
                    FileStream fsCOTPI = File.Create(uebergabePfad + eDateiNameCOTPI, eBytesCOTPI.Length);
                    fsCOTPI.Write(eBytesCOTPI, 0, eBytesCOTPI.Length);
                    fsCOTPI.Close();
                }
                // HVR
                if (serviceResponse.ShipmentResults.HighValueReport != null)
                {
                    // High value report: format code and description, then the image saved as
                    // shipment id plus HV.pdf, whatever the format code.
                    dbExport.FieldputString("RESRHVIICO", serviceResponse.ShipmentResults.HighValueReport.Image.ImageFormat.Code);
                    if (serviceResponse.ShipmentResults.HighValueReport.Image.ImageFormat.Description != null) 
                    {
                        dbExport.FieldputString("RESRHVIIDE", serviceResponse.ShipmentResults.HighValueReport.Image.ImageFormat.Description);
                    }
                    string eDateiNameHVRII = serviceResponse.ShipmentResults.ShipmentIdentificationNumber + "HV.pdf";
                    dbExport.FieldputString("RESRHVIIDG", eDateiNameHVRII);
                    byte[] eBytesHVRII = System.Convert.FromBase64String(serviceResponse.ShipmentResults.HighValueReport.Image.GraphicImage);
                    FileStream fsHVRII = File.Create(uebergabePfad + eDateiNameHVRII, eBytesHVRII.Length);
                    fsHVRII.Write(eBytesHVRII, 0, eBytesHVRII.Length);
                    fsHVRII.Close();
                }
                // Closes the main export table at the end of the success path.
                dbExport.Close();
            }
            catch (SoapException soapEx)
            {
                // SoapException caught, print some more information
                new ErrorHandler(soapEx, uebergabePfad);
                // A SOAP fault appends a fresh row holding only the error text; ErrorHandler
                // receives the exception and the transfer folder.
                dbExport.Append();
                // A fault without a detail element gives its message instead.
                dbExport.FieldputString("ERRMESS", soapEx.Detail != null ? soapEx.Detail.InnerText : soapEx.Message);
            }
            catch (Exception ex)
            {
                // General error, log the error information
                new ErrorHandler(ex, uebergabePfad);
                dbExport.Append();
                // Any other exception, including a Base64 or file error during export, does the
                // same with its message; a failure after the status row was written leaves that
                // row and adds a second one.
                dbExport.FieldputString("ERRMESS", ex.Message);
            }
            // Runs after either path; the import tables and the connection are closed here.
            dbExport.Close();
            dbImport.Close();
            dbImportPackage.Close();
            dbImportProduct.Close();
            connection.Close();
        }        


        /// <summary>
        /// Builds the request header: one request option from OPT, always sent even when blank, and
        /// a transaction reference only when TRCC is set.
        /// </summary>
        private RequestType GetRequest(AdsDbServer dbImport)
        {
            RequestType eRequest = new RequestType();
            eRequest.RequestOption = new string[] { dbImport.FieldGetStringTrim("OPT") };
            if (!dbImport.FieldGetStringTrim("TRCC").Equals(string.Empty))
            {
                TransactionReferenceType eReference = new TransactionReferenceType();
                eReference.CustomerContext = dbImport.FieldGetStringTrim("TRCC");
                eRequest.TransactionReference = eReference;
            }
            return eRequest;
        }
        
        /// <summary>
        /// Builds the label specification: the image format code is always sent, while description,
        /// HTTP user agent, stock size and one instruction are sent only when their key column is
        /// set.
        /// </summary>
        private LabelSpecificationType GetLabel(AdsDbServer dbImport)
        {
            LabelSpecificationType eLabel = new LabelSpecificationType();
            LabelImageFormatType elif = new LabelImageFormatType();
            elif.Code = dbImport.FieldGetStringTrim("LSFOCO");
            if (!dbImport.FieldGetStringTrim("LSFODE").Equals(string.Empty))
            {
                elif.Description = dbImport.FieldGetStringTrim("LSFODE");
            }
            if (!dbImport.FieldGetStringTrim("LSHT").Equals(string.Empty))
            {
                eLabel.HTTPUserAgent = dbImport.FieldGetStringTrim("LSHT");
            }
            eLabel.LabelImageFormat = elif;
                     
            if (!dbImport.FieldGetStringTrim("LSSSHE").Equals(string.Empty))
            {
                LabelStockSizeType eLabelS = new LabelStockSizeType();
                // Stock size is keyed on height; width is copied with it as read.
                eLabelS.Height = dbImport.FieldGetStringTrim("LSSSHE");
                eLabelS.Width = dbImport.FieldGetStringTrim("LSSSWI");
                eLabel.LabelStockSize = eLabelS;
            }
            if (!dbImport.FieldGetStringTrim("LSINCO").Equals(string.Empty))
            {
                // A single label instruction with code and description.
                InstructionCodeDescriptionType[] eInside = new InstructionCodeDescriptionType[1];
                InstructionCodeDescriptionType eCodeDesc = new InstructionCodeDescriptionType();
                eCodeDesc.Code = dbImport.FieldGetStringTrim("LSINCO");
                eCodeDesc.Description = dbImport.FieldGetStringTrim("LSINDE");
                eInside[0] = eCodeDesc;
                eLabel.Instruction = eInside;
            }
            return eLabel;
        }
        
        /// <summary>
        /// Builds the receipt specification from RSIFCO and RSIFDE; the constructor calls it only
        /// when RSIFCO is set, so the code is never blank here.
        /// </summary>
        private ReceiptSpecificationType GetReceipt(AdsDbServer dbImport)
        {
            ReceiptSpecificationType eReceipt = new ReceiptSpecificationType();
            ReceiptImageFormatType eRef = new ReceiptImageFormatType();
            eRef.Code = dbImport.FieldGetStringTrim("RSIFCO");
            eRef.Description = dbImport.FieldGetStringTrim("RSIFDE");
            eReceipt.ImageFormat = eRef;
            return eReceipt;
        }
    }
}
