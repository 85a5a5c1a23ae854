-- Tables the pages and procedures use, with the columns they use (PostgreSQL).

-- Companies, exchanges, segments, users and their page rights
CREATE TABLE tbl_master_company (
  cmp_id serial PRIMARY KEY,
  cmp_internalId varchar(10) NOT NULL UNIQUE,
  cmp_Name varchar(200) NOT NULL
);
CREATE TABLE tbl_master_exchange (
  exh_id serial PRIMARY KEY,
  exh_cntId varchar(10) NOT NULL UNIQUE,
  exh_shortName varchar(20) NOT NULL
);
CREATE TABLE tbl_master_companyExchange (
  exch_internalId varchar(10) PRIMARY KEY,
  exch_compId varchar(10) NOT NULL,
  exch_exchId varchar(10),
  exch_segmentId varchar(20),
  exch_membershipType varchar(50)
);
CREATE TABLE tbl_master_segment (
  seg_id int PRIMARY KEY,
  seg_name varchar(50) NOT NULL,
  seg_exchangeSegmentId int NOT NULL
);
CREATE TABLE tbl_master_user (
  user_id serial PRIMARY KEY,
  user_name varchar(100) NOT NULL,
  user_loginId varchar(50) NOT NULL UNIQUE,
  user_password varchar(64) NOT NULL,
  user_company varchar(10) NOT NULL,
  user_lastsegment int NOT NULL REFERENCES tbl_master_segment(seg_id)
);
CREATE TABLE tbl_trans_PageAccess (
  pa_userId int NOT NULL REFERENCES tbl_master_user(user_id),
  pa_page varchar(100) NOT NULL,
  pa_access varchar(20) NOT NULL,
  PRIMARY KEY (pa_userId, pa_page)
);

-- MCX contracts and NSE CM MG02 margins (imports)
CREATE TABLE Master_MCXContracts (
  MCXContracts_ID serial PRIMARY KEY,
  MCXContracts_Symbol varchar(50) NOT NULL,
  MCXContracts_InstrumentType varchar(20) NOT NULL,
  MCXContracts_ExpiryDate date NOT NULL,
  MCXContracts_LotSize numeric(18,4),
  MCXContracts_TickSize numeric(18,4),
  MCXContracts_CreateUser int,
  MCXContracts_CreateDate timestamp,
  UNIQUE (MCXContracts_Symbol, MCXContracts_InstrumentType, MCXContracts_ExpiryDate)
);
CREATE TABLE Trans_NSECMMargin (
  NSECMMargin_ID serial PRIMARY KEY,
  NSECMMargin_CompanyID varchar(10) NOT NULL,
  NSECMMargin_SegmentID int NOT NULL,
  NSECMMargin_Date date NOT NULL,
  NSECMMargin_Symbol varchar(50) NOT NULL,
  NSECMMargin_Series varchar(5) NOT NULL,
  NSECMMargin_VaRMargin numeric(18,4),
  NSECMMargin_ELM numeric(18,4),
  NSECMMargin_ApplicableMargin numeric(18,4),
  NSECMMargin_CreateUser int,
  UNIQUE (NSECMMargin_CompanyID, NSECMMargin_SegmentID, NSECMMargin_Date, NSECMMargin_Symbol, NSECMMargin_Series)
);

-- Products, global settings and the three file imports that match against products
CREATE TABLE Master_Products (
  Products_ID serial PRIMARY KEY,
  Products_Name varchar(100) NOT NULL,
  Products_ShortName varchar(50) NOT NULL UNIQUE,
  Products_ISIN varchar(12) UNIQUE
);
CREATE TABLE Config_GlobalSettings (
  GlobalSettings_SegmentID varchar(10) NOT NULL,
  GlobalSettings_Key varchar(50) NOT NULL,
  GlobalSettings_Value int NOT NULL,
  PRIMARY KEY (GlobalSettings_SegmentID, GlobalSettings_Key)
);
CREATE TABLE Trans_ARBMClosingRates (
  ARBMClosingRates_Date date NOT NULL,
  ARBMClosingRates_ProductID int NOT NULL REFERENCES Master_Products(Products_ID),
  ARBMClosingRates_Rate numeric(18,4) NOT NULL,
  ARBMClosingRates_CreateUser int,
  PRIMARY KEY (ARBMClosingRates_Date, ARBMClosingRates_ProductID)
);
CREATE TABLE Trans_CDSLMarginPledge (
  CDSLMarginPledge_ID serial PRIMARY KEY,
  CDSLMarginPledge_SegmentID varchar(10),
  CDSLMarginPledge_BOID varchar(16) NOT NULL,
  CDSLMarginPledge_ProductID int NOT NULL REFERENCES Master_Products(Products_ID),
  CDSLMarginPledge_ISIN varchar(12) NOT NULL,
  CDSLMarginPledge_Quantity numeric(18,4) NOT NULL,
  CDSLMarginPledge_PledgeType varchar(20),
  CDSLMarginPledge_Date date,
  CDSLMarginPledge_CreateUser int
);
CREATE TABLE Master_NSEScrips (
  NSEScrips_Symbol varchar(50) NOT NULL,
  NSEScrips_Series varchar(5) NOT NULL,
  NSEScrips_CompanyName varchar(200),
  NSEScrips_ISIN varchar(12),
  NSEScrips_FaceValue numeric(18,4),
  NSEScrips_ProductID int REFERENCES Master_Products(Products_ID),
  NSEScrips_ModifyUser int,
  PRIMARY KEY (NSEScrips_Symbol, NSEScrips_Series)
);

-- ARB cycles and their summaries
CREATE TABLE Master_ArbCycle (
  ArbCycle_ID serial PRIMARY KEY,
  ArbCycle_FinYear varchar(9) NOT NULL,
  ArbCycle_StartDate timestamp NOT NULL,
  ArbCycle_EndDate timestamp NOT NULL
);
CREATE TABLE Trans_ArbSummary (
  ArbSummary_ID serial PRIMARY KEY,
  ArbSummary_CycleID int NOT NULL,
  ArbSummary_Amount numeric(18,4)
);

-- Charge groups, brokerage plans and their charge setup, and the charges' applicability
CREATE TABLE Master_ChargeGroup (
  ChargeGroup_ID serial PRIMARY KEY,
  ChargeGroup_Code varchar(10) NOT NULL UNIQUE,
  ChargeGroup_Name varchar(100),
  ChargeGroup_Type varchar(2) NOT NULL,
  ChargeGroup_IsDefault varchar(3) NOT NULL DEFAULT 'no'
);
CREATE TABLE Config_BrokerageMain (
  BrokerageMain_ID serial PRIMARY KEY,
  BrokerageMain_CompanyID varchar(10) NOT NULL,
  BrokerageMain_Name varchar(100) NOT NULL,
  BrokerageMain_FromDate timestamp NOT NULL
);
CREATE TABLE Config_ChargeSetup (
  ChargeSetup_ID serial PRIMARY KEY,
  ChargeSetup_MainID int NOT NULL REFERENCES Config_BrokerageMain(BrokerageMain_ID),
  ChargeSetup_ChargeType varchar(2) NOT NULL,
  ChargeSetup_ChargeBasis int,
  ChargeSetup_ChargeGroup varchar(10),
  ChargeSetup_PageSegment int,
  ChargeSetup_Segment varchar(50),
  ChargeSetup_CreateUser int,
  ChargeSetup_CreateDateTime timestamp,
  ChargeSetup_LastModifyUser int,
  ChargeSetup_LastModifyDateTime timestamp,
  UNIQUE (ChargeSetup_MainID, ChargeSetup_ChargeType)
);
CREATE TABLE Config_ServTax (
  ServTax_ID serial PRIMARY KEY, ServTax_CompanyID varchar(10), ServTax_ExchangeSegmentID varchar(10),
  ServTax_DateFrom timestamp, ServTax_DateTo timestamp, ServTax_ChargeTo varchar(20), ServTax_ChargeGroupID varchar(10)
);
CREATE TABLE Config_SebiFee (
  SebiFee_ID serial PRIMARY KEY, SebiFee_CompanyID varchar(10), SebiFee_ExchangeSegmentID varchar(10),
  SebiFee_DateFrom timestamp, SebiFee_DateTo timestamp, SebiFee_ApplicableFor varchar(20), SebiFee_ChargeGroupID varchar(10)
);
CREATE TABLE Config_DematCharges (
  DematCharges_ID serial PRIMARY KEY, DematCharges_CompanyID varchar(10), DematCharges_ExchangeSegmentID varchar(10),
  DematCharges_DateFrom timestamp, DematCharges_DateTo timestamp, DematCharges_ApplicableFor varchar(20), DematCharges_ChargeGroupID varchar(10)
);
CREATE TABLE Config_StampDuty (
  StampDuty_ID serial PRIMARY KEY, StampDuty_CompanyID varchar(10), StampDuty_ExchangeSegmentID varchar(10),
  StampDuty_DateFrom timestamp, StampDuty_DateTo timestamp, StampDuty_ApplicableFor varchar(20), StampDuty_ChargeGroupID varchar(10)
);
CREATE TABLE Config_STTRates (
  STTRates_ID serial PRIMARY KEY, STTRates_CompanyID varchar(10), STTRates_ExchangeSegmentID varchar(10),
  STTRates_DateFrom timestamp, STTRates_DateTo timestamp, STTRates_ApplicableFor varchar(20), STTRates_ChargeGroupID varchar(10)
);
CREATE TABLE Config_CTTRates (
  CTTRates_ID serial PRIMARY KEY, CTTRates_CompanyID varchar(10), CTTRates_ExchangeSegmentID varchar(10),
  CTTRates_DateFrom timestamp, CTTRates_DateTo timestamp, CTTRates_ApplicableFor varchar(20), CTTRates_ChargeGroupID varchar(10)
);
CREATE TABLE Config_RMSFee (
  RMSFee_ID serial PRIMARY KEY, RMSFee_CompanyID varchar(10), RMSFee_SegmentID varchar(10),
  RMSFee_DateFrom timestamp, RMSFee_DateTo timestamp, RMSFee_ApplicableFor varchar(20), RMSFee_ChargeGroup varchar(10)
);

-- Exchanges, currencies and DGCX trading fee rules
CREATE TABLE Master_Exchange (
  Exchange_ID serial PRIMARY KEY,
  Exchange_Name varchar(100) NOT NULL,
  Exchange_ShortName varchar(20) NOT NULL
);
CREATE TABLE Master_Currency (
  Currency_ID serial PRIMARY KEY,
  Currency_Name varchar(50) NOT NULL,
  Currency_Symbol varchar(5),
  Currency_AlphaCode varchar(3)
);
CREATE TABLE Config_TradingFee (
  TradingFee_ID serial PRIMARY KEY,
  TradingFee_CompanyID varchar(10), TradingFee_SegmentID varchar(10), TradingFee_GroupCode varchar(10),
  TradingFee_AssetType varchar(10), TradingFee_ProductType varchar(10), TradingFee_ProductID varchar(10),
  TradingFee_ExchangeID varchar(10), TradingFee_TradeType varchar(10), TradingFee_TranType varchar(10),
  TradingFee_Rate numeric(18,6), TradingFee_RateType varchar(2), TradingFee_CalculateOn varchar(2),
  TradingFee_Decimals int, TradingFee_RoundOff int, TradingFee_MinPerUnit numeric(18,6), TradingFee_MaxPerUnit numeric(18,6),
  TradingFee_ChargeCurrency varchar(10), TradingFee_STApplicable varchar(2),
  TradingFee_DateFrom timestamp, TradingFee_DateTo timestamp,
  TradingFee_CreateUser int, TradingFee_CreateTime timestamp, TradingFee_ModifyUser int, TradingFee_ModifyDate timestamp
);

-- The books the Orient ledger balances are reconciled with
CREATE TABLE Trans_AccountLedger (
  AccountLedger_ID serial PRIMARY KEY,
  AccountLedger_CompanyID varchar(10) NOT NULL,
  AccountLedger_ExchangeSegmentID varchar(10) NOT NULL,
  AccountLedger_AccountCode varchar(20) NOT NULL,
  AccountLedger_Date date NOT NULL,
  AccountLedger_AmountDr numeric(18,2) NOT NULL DEFAULT 0,
  AccountLedger_AmountCr numeric(18,2) NOT NULL DEFAULT 0
);

-- NSDL POA holders, corporate POA groups, client-POA mapping; documents and their types
CREATE TABLE Master_NsdlPOAHolder (
  NsdlPOAHolder_HolderID varchar(16) PRIMARY KEY,
  NsdlPOAHolder_Name varchar(100),
  NsdlPOAHolder_PAN varchar(10),
  NsdlPOAHolder_FileName varchar(100),
  NsdlPOAHolder_ModifyUser int
);
CREATE TABLE Master_NsdlPOACorporate (
  NsdlPOACorporate_GroupID varchar(16) NOT NULL,
  NsdlPOACorporate_GroupName varchar(100),
  NsdlPOACorporate_HolderID varchar(16) NOT NULL,
  NsdlPOACorporate_FileName varchar(100),
  NsdlPOACorporate_ModifyUser int,
  PRIMARY KEY (NsdlPOACorporate_GroupID, NsdlPOACorporate_HolderID)
);
CREATE TABLE Master_NsdlPOAClientMapping (
  NsdlPOAClientMapping_ClientID varchar(16) NOT NULL,
  NsdlPOAClientMapping_HolderID varchar(16) NOT NULL,
  NsdlPOAClientMapping_EffectiveDate date,
  NsdlPOAClientMapping_FileName varchar(100),
  NsdlPOAClientMapping_ModifyUser int,
  PRIMARY KEY (NsdlPOAClientMapping_ClientID, NsdlPOAClientMapping_HolderID)
);
CREATE TABLE tbl_master_documentType (
  dty_id serial PRIMARY KEY,
  dty_documentType varchar(100) NOT NULL,
  dty_applicableFor varchar(100) NOT NULL
);
CREATE TABLE tbl_master_document (
  doc_id serial PRIMARY KEY,
  doc_contactId varchar(20) NOT NULL,
  doc_documentTypeId int NOT NULL REFERENCES tbl_master_documentType(dty_id),
  doc_documentName varchar(200),
  doc_source varchar(300),
  doc_buildingid int NOT NULL DEFAULT 0,
  doc_Floor varchar(20),
  doc_RoomNo varchar(20),
  doc_CellNo varchar(20),
  doc_FileNo varchar(20),
  doc_CreateUser int,
  doc_CreateDateTime timestamp
);
CREATE TABLE tbl_master_building (
  bui_id serial PRIMARY KEY,
  bui_name varchar(100) NOT NULL
);

-- NSDL offline client accounts and what hangs off them
CREATE TABLE tbl_master_branch (
  branch_id varchar(10) PRIMARY KEY,
  branch_description varchar(100) NOT NULL
);
CREATE TABLE master_nsdlstaticdatacode (
  nsdlstaticdata_TypeCode varchar(2) NOT NULL,
  nsdlstaticdata_SubTypeCode varchar(2) NOT NULL,
  Nsdlstaticdata_Description varchar(100) NOT NULL,
  PRIMARY KEY (nsdlstaticdata_TypeCode, nsdlstaticdata_SubTypeCode)
);
CREATE TABLE Trans_NSDLOfflineAccount (
  NsdlOfflineAccount_ID serial PRIMARY KEY,
  NsdlOfflineAccount_ShortName varchar(50) NOT NULL,
  NsdlOfflineAccount_AccountCategory varchar(2) NOT NULL,
  NsdlOfflineAccount_BranchID varchar(10) NOT NULL,
  NsdlOfflineAccount_BeneficiaryType varchar(2) NOT NULL,
  NsdlOfflineAccount_BeneficiarySubType varchar(2) NOT NULL,
  NsdlOfflineAccount_BatchNumber varchar(20)
);
CREATE TABLE Trans_NSDLOfflineSignature (
  NsdlOfflineSignature_ID serial PRIMARY KEY,
  NsdlOfflineSignature_AccountID int NOT NULL,
  NsdlOfflineSignature_Location varchar(200) NOT NULL
);
CREATE TABLE Trans_NSDLOfflineAuthSignatory (
  NsdlOfflineAuthSignatory_ID serial PRIMARY KEY,
  NsdlOfflineAuthSignatory_AccountID int NOT NULL,
  NsdlOfflineAuthSignatory_Name varchar(100)
);
CREATE TABLE Trans_NSDLOfflineAddress (
  NsdlOfflineAddress_ID serial PRIMARY KEY,
  NsdlOfflineAddress_AccountID int NOT NULL,
  NsdlOfflineAddress_Address varchar(300)
);
CREATE TABLE Trans_NSDLOfflinePOA (
  NsdlOfflinePOA_ID serial PRIMARY KEY,
  NsdlOfflinePOA_AccountID int NOT NULL,
  NsdlOfflinePOA_HolderID varchar(16)
);

-- IFS master and groups
CREATE TABLE Master_IfsGroup (
  IfsGroup_Code varchar(10) PRIMARY KEY,
  IfsGroup_Name varchar(100) NOT NULL
);
CREATE TABLE Master_IFS (
  IFS_ID serial PRIMARY KEY,
  IFS_Name varchar(100) NOT NULL,
  IFS_Code varchar(20) NOT NULL UNIQUE,
  IFS_Description varchar(300),
  IFS_Currency int,
  IFS_FaceValue numeric(18,4),
  IFS_DOInc timestamp,
  IFS_GroupCode varchar(10),
  IFS_Units numeric(18,4),
  IFS_FundInvested numeric(18,4),
  IFS_CurrentValue numeric(18,4),
  IFS_NAV numeric(18,4),
  IFS_CreateUser int,
  IFS_CreateDateTime timestamp,
  IFS_ModifyUser int,
  IFS_ModifyDateTime timestamp
);

-- Contacts (insurance companies, clients) with their addresses, e-mails and phones; places
CREATE TABLE tbl_master_contact (
  cnt_id serial PRIMARY KEY,
  cnt_internalId varchar(10) NOT NULL UNIQUE,
  cnt_contactType varchar(2) NOT NULL,
  cnt_firstName varchar(100) NOT NULL,
  cnt_middleName varchar(50),
  cnt_lastName varchar(50),
  cnt_shortName varchar(50),
  cnt_ucc varchar(20),
  cnt_status varchar(20),
  cnt_registrationNo varchar(50),
  cnt_PAN varchar(10),
  cnt_website varchar(100),
  cnt_IRDACode varchar(20),
  cnt_CreateDate timestamp NOT NULL DEFAULT localtimestamp
);
CREATE TABLE tbl_master_country (
  cou_id serial PRIMARY KEY,
  cou_country varchar(100) NOT NULL
);
CREATE TABLE tbl_master_state (
  id serial PRIMARY KEY,
  state varchar(100) NOT NULL,
  countryId int NOT NULL REFERENCES tbl_master_country(cou_id)
);
CREATE TABLE tbl_master_city (
  city_id serial PRIMARY KEY,
  city_name varchar(100) NOT NULL,
  state_id int NOT NULL REFERENCES tbl_master_state(id)
);
CREATE TABLE tbl_master_address (
  add_id serial PRIMARY KEY,
  add_cntId varchar(10) NOT NULL,
  add_addressType varchar(20),
  add_address1 varchar(200),
  add_country int,
  add_state int,
  add_city int,
  add_pin varchar(10)
);
CREATE TABLE tbl_master_email (
  eml_id serial PRIMARY KEY,
  eml_cntId varchar(10) NOT NULL,
  eml_type varchar(20),
  eml_email varchar(100),
  eml_ccEmail varchar(100)
);
CREATE TABLE tbl_master_phonefax (
  phf_id serial PRIMARY KEY,
  phf_cntId varchar(10) NOT NULL,
  phf_type varchar(20),
  phf_phoneNumber varchar(20)
);

-- Insurance products, policies and their instalments
CREATE TABLE tbl_master_products (
  prds_id serial PRIMARY KEY,
  prds_internalId varchar(10) NOT NULL UNIQUE,
  prds_description varchar(200) NOT NULL
);
CREATE TABLE tbl_trans_InsMain (
  trn_TransNo varchar(20) PRIMARY KEY,
  trn_PolicyNo varchar(30) NOT NULL,
  trn_ContactId varchar(10) NOT NULL,
  trn_Scheme varchar(10),
  trn_sumAssured numeric(18,2)
);
CREATE TABLE tbl_trans_InsDetail (
  trn_Id serial PRIMARY KEY,
  trn_TransNo varchar(20) NOT NULL REFERENCES tbl_trans_InsMain(trn_TransNo),
  trn_ContactId varchar(10) NOT NULL,
  trn_instDate timestamp NOT NULL,
  trn_PreminumAmt numeric(18,2) NOT NULL,
  trn_ValueDate timestamp,
  trn_Status varchar(20),
  trn_Penalty numeric(18,2),
  trn_PaymentAmt numeric(18,2),
  trn_payRecDate timestamp,
  trn_PayMode varchar(20),
  trn_Bank varchar(50),
  trn_ChequeNo varchar(20),
  LastModifyDate timestamp,
  LastModifyUser int
);
