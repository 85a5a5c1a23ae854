-- The reference data a first start needs. Tests make their own records.
INSERT INTO tbl_master_company (cmp_internalId, cmp_Name) VALUES ('COA0000001', 'Demo Broking Ltd');
INSERT INTO tbl_master_exchange (exh_cntId, exh_shortName) VALUES ('EXN0000001', 'NSE'), ('EXB0000001', 'BSE'), ('EXM0000001', 'MCX'), ('EXD0000001', 'DGCX');
INSERT INTO tbl_master_segment (seg_id, seg_name, seg_exchangeSegmentId) VALUES
  (1, 'NSE-CM', 1), (2, 'NSE-FO', 2), (4, 'BSE-CM', 4), (5, 'MCX-COMM', 7), (10, 'DGCX-COMM', 10);
INSERT INTO tbl_master_companyExchange (exch_internalId, exch_compId, exch_exchId, exch_segmentId, exch_membershipType) VALUES
  ('1', 'COA0000001', 'EXN0000001', 'CM', 'Trading'), ('2', 'COA0000001', 'EXN0000001', 'FO', 'Trading'),
  ('4', 'COA0000001', 'EXB0000001', 'CM', 'Trading'), ('5', 'COA0000001', 'EXM0000001', 'COMM', 'Trading'),
  ('10', 'COA0000001', 'EXD0000001', 'COMM', 'Trading');
-- admin / admin (the password is stored as its SHA-256)
INSERT INTO tbl_master_user (user_name, user_loginId, user_password, user_company, user_lastsegment) VALUES
  ('Administrator', 'admin', '8c6976e5b5410415bde908bd4dee15dfb167a9c873fc4bb8a81f6f2ab448a918', 'COA0000001', 1);
INSERT INTO tbl_trans_PageAccess (pa_userId, pa_page, pa_access)
SELECT 1, p, 'All' FROM unnest(ARRAY['ARBMClosingRates.aspx', 'Import_CDSLMarginPledge.aspx', 'NSEScrips.aspx',
  'frm_ImportMG02.aspx', 'frm_MCEXContracts.aspx', 'OrientLedger.aspx', 'frmImportNsdlClients.aspx', 'ArbCycle.aspx',
  'Contact_OfflineClient.aspx', 'DGCX.aspx', 'BrkMain_dgcx.aspx', 'BrkCharges_dgcx.aspx', 'General.aspx',
  'frm_TransInsuranceDetail.aspx', 'management_Insurance.aspx']) AS p;
INSERT INTO Config_GlobalSettings (GlobalSettings_SegmentID, GlobalSettings_Key, GlobalSettings_Value)
SELECT exch_internalId, 'GS_DEBUGSTATE', 0 FROM tbl_master_companyExchange;
INSERT INTO Master_Products (Products_Name, Products_ShortName, Products_ISIN) VALUES
  ('Gold', 'GOLD', NULL), ('Silver', 'SILVER', NULL), ('Infosys Ltd', 'INFY', 'INE009A01021'), ('Reliance Industries Ltd', 'RELIANCE', 'INE002A01018');
INSERT INTO Master_ChargeGroup (ChargeGroup_Code, ChargeGroup_Name, ChargeGroup_Type, ChargeGroup_IsDefault) VALUES
  ('DEFAULT', 'Default Rates', '2', 'yes'), ('SPECIAL', 'Special Rates', '2', 'no'), ('DGCXFEE', 'DGCX Fees', '2', 'no');
INSERT INTO Master_Currency (Currency_Name, Currency_Symbol, Currency_AlphaCode) VALUES
  ('Indian Rupee', 'Rs', 'INR'), ('US Dollar', '$', 'USD'), ('UAE Dirham', 'AED', 'AED');
INSERT INTO Master_Exchange (Exchange_Name, Exchange_ShortName) VALUES
  ('National Stock Exchange', 'NSE'), ('Bombay Stock Exchange', 'BSE'), ('Multi Commodity Exchange', 'MCX'), ('Dubai Gold and Commodities Exchange', 'DGCX');
INSERT INTO tbl_master_documentType (dty_documentType, dty_applicableFor) VALUES ('Signature', 'NSDL Clients');
INSERT INTO tbl_master_branch (branch_id, branch_description) VALUES ('BR001', 'Head Office');
INSERT INTO master_nsdlstaticdatacode (nsdlstaticdata_TypeCode, nsdlstaticdata_SubTypeCode, Nsdlstaticdata_Description) VALUES
  ('01', '01', 'Resident - Ordinary'), ('02', '01', 'FI - Ordinary'), ('04', '01', 'Body Corporate - Domestic');
INSERT INTO Master_IfsGroup (IfsGroup_Code, IfsGroup_Name) VALUES ('EQ', 'Equity Funds'), ('DEBT', 'Debt Funds');
INSERT INTO tbl_master_country (cou_country) VALUES ('India'), ('United Arab Emirates');
INSERT INTO tbl_master_state (state, countryId) VALUES ('Maharashtra', 1), ('West Bengal', 1), ('Dubai', 2);
INSERT INTO tbl_master_city (city_name, state_id) VALUES ('Mumbai', 1), ('Pune', 1), ('Kolkata', 2), ('Dubai', 3);
INSERT INTO tbl_master_documentType (dty_documentType, dty_applicableFor) VALUES ('Registration Certificate', 'Insurance Company');
-- What other parts of the back office create, so that the jobs that list or edit it can be tried:
-- a brokerage plan, ARB cycles, an insurance company, a client's policy (transaction no TR0001)
-- with its instalments, and ledger entries for the Orient reconciliation.
INSERT INTO Config_BrokerageMain (BrokerageMain_CompanyID, BrokerageMain_Name, BrokerageMain_FromDate) VALUES
  ('COA0000001', 'Retail Plan', '2026-04-01');
INSERT INTO Master_ArbCycle (ArbCycle_FinYear, ArbCycle_StartDate, ArbCycle_EndDate) VALUES
  ('2026-2027', '2026-04-01', '2026-09-30'), ('2026-2027', '2026-10-01', '2027-03-31');
INSERT INTO tbl_master_contact (cnt_internalId, cnt_contactType, cnt_firstName, cnt_middleName, cnt_lastName, cnt_shortName, cnt_ucc, cnt_status, cnt_IRDACode) VALUES
  ('IC0000010', 'IC', 'National Life Insurance Co', NULL, NULL, 'NLIC', NULL, 'Active', '512'),
  ('CL0000001', 'CL', 'Ravi', 'K', 'Shah', 'RKS', 'U100', 'Active', NULL);
INSERT INTO tbl_master_products (prds_internalId, prds_description) VALUES ('PRD0000001', 'Term Life 20');
INSERT INTO tbl_trans_InsMain (trn_TransNo, trn_PolicyNo, trn_ContactId, trn_Scheme, trn_sumAssured) VALUES
  ('TR0001', 'POL-100001', 'CL0000001', 'PRD0000001', 5000000);
INSERT INTO tbl_trans_InsDetail (trn_TransNo, trn_ContactId, trn_instDate, trn_PreminumAmt, trn_Status) VALUES
  ('TR0001', 'CL0000001', '2026-04-01', 25000, 'Due'), ('TR0001', 'CL0000001', '2027-04-01', 25000, 'Due'),
  ('TR0001', 'CL0000001', '2028-04-01', 25000, 'Due');
INSERT INTO Trans_AccountLedger (AccountLedger_CompanyID, AccountLedger_ExchangeSegmentID, AccountLedger_AccountCode,
  AccountLedger_Date, AccountLedger_AmountDr, AccountLedger_AmountCr) VALUES
  ('COA0000001', '1', 'AC001', '2026-04-01', 5000, 0), ('COA0000001', '1', 'AC001', '2026-04-10', 0, 1500),
  ('COA0000001', '1', 'AC002', '2026-04-01', 2000, 0), ('COA0000001', '1', 'AC003', '2026-04-02', 0, 750);
