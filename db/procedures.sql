-- The procedures and functions the pages call, written for PostgreSQL. Import procedures read the
-- uploaded file from the server-side path they are given, as SQL Server's BULK INSERT did.

-- MCX contract file: a header line, then Symbol,InstrumentType,ExpiryDate(dd-mm-yyyy),LotSize,TickSize
CREATE FUNCTION Import_MCXContracts(Module text, FilePath text, ModifyUser int) RETURNS void
LANGUAGE plpgsql AS $$
BEGIN
  CREATE TEMP TABLE mcx_file (symbol text, instrument text, expiry text, lotsize numeric, ticksize numeric) ON COMMIT DROP;
  EXECUTE format('COPY mcx_file FROM %L WITH (FORMAT csv, HEADER true)', FilePath);
  INSERT INTO Master_MCXContracts (MCXContracts_Symbol, MCXContracts_InstrumentType, MCXContracts_ExpiryDate,
         MCXContracts_LotSize, MCXContracts_TickSize, MCXContracts_CreateUser, MCXContracts_CreateDate)
  SELECT trim(symbol), trim(instrument), to_date(trim(expiry), 'DD-MM-YYYY'), lotsize, ticksize, ModifyUser, localtimestamp
  FROM mcx_file
  ON CONFLICT (MCXContracts_Symbol, MCXContracts_InstrumentType, MCXContracts_ExpiryDate)
  DO UPDATE SET MCXContracts_LotSize = EXCLUDED.MCXContracts_LotSize, MCXContracts_TickSize = EXCLUDED.MCXContracts_TickSize;
END $$;

-- MG02 file: a header line, then Date(dd-mm-yyyy),Symbol,Series,VaRMargin,ELM,ApplicableMargin
CREATE FUNCTION Import_NSECM_MG02(COMPANY_ID text, SegmentId int, ModifyUser int, FilePath text) RETURNS void
LANGUAGE plpgsql AS $$
BEGIN
  CREATE TEMP TABLE mg02_file (day text, symbol text, series text, var numeric, elm numeric, applicable numeric) ON COMMIT DROP;
  EXECUTE format('COPY mg02_file FROM %L WITH (FORMAT csv, HEADER true)', FilePath);
  INSERT INTO Trans_NSECMMargin (NSECMMargin_CompanyID, NSECMMargin_SegmentID, NSECMMargin_Date, NSECMMargin_Symbol,
         NSECMMargin_Series, NSECMMargin_VaRMargin, NSECMMargin_ELM, NSECMMargin_ApplicableMargin, NSECMMargin_CreateUser)
  SELECT COMPANY_ID, SegmentId, to_date(trim(day), 'DD-MM-YYYY'), trim(symbol), trim(series), var, elm, applicable, ModifyUser
  FROM mg02_file
  ON CONFLICT (NSECMMargin_CompanyID, NSECMMargin_SegmentID, NSECMMargin_Date, NSECMMargin_Symbol, NSECMMargin_Series)
  DO UPDATE SET NSECMMargin_VaRMargin = EXCLUDED.NSECMMargin_VaRMargin, NSECMMargin_ELM = EXCLUDED.NSECMMargin_ELM,
                NSECMMargin_ApplicableMargin = EXCLUDED.NSECMMargin_ApplicableMargin;
END $$;

-- A global setting's value for a segment (0 when it is not set).
CREATE FUNCTION GetGlobalSettingsValue(SegmentID text, SettingKey text) RETURNS int
LANGUAGE sql AS $$
  SELECT coalesce((SELECT GlobalSettings_Value FROM Config_GlobalSettings
                   WHERE GlobalSettings_SegmentID = SegmentID AND GlobalSettings_Key = SettingKey), 0)
$$;

-- ARBM closing rates: a header line, then Date(dd-mm-yyyy),ProductCode,ClosePrice. The product code
-- is a product's short name. Returns the message, then the rows whose product is unknown.
CREATE FUNCTION Import_ARBMCloseRates(Module text, FilePath text, ModifyUser text) RETURNS SETOF refcursor
LANGUAGE plpgsql AS $$
DECLARE message refcursor := 'message'; missing refcursor := 'missing'; n int;
BEGIN
  CREATE TEMP TABLE arbm_file (day text, code text, rate numeric) ON COMMIT DROP;
  EXECUTE format('COPY arbm_file FROM %L WITH (FORMAT csv, HEADER true)', FilePath);
  INSERT INTO Trans_ARBMClosingRates (ARBMClosingRates_Date, ARBMClosingRates_ProductID, ARBMClosingRates_Rate, ARBMClosingRates_CreateUser)
  SELECT to_date(trim(f.day), 'DD-MM-YYYY'), p.Products_ID, f.rate, ModifyUser::int
  FROM arbm_file f JOIN Master_Products p ON p.Products_ShortName = trim(f.code)
  ON CONFLICT (ARBMClosingRates_Date, ARBMClosingRates_ProductID) DO UPDATE SET ARBMClosingRates_Rate = EXCLUDED.ARBMClosingRates_Rate;
  GET DIAGNOSTICS n = ROW_COUNT;
  OPEN message FOR SELECT n || ' closing rates imported' AS "Message";
  OPEN missing FOR SELECT trim(f.code) AS "ProductCode", f.day AS "Date", f.rate AS "ClosePrice" FROM arbm_file f
    WHERE NOT EXISTS (SELECT 1 FROM Master_Products p WHERE p.Products_ShortName = trim(f.code));
  RETURN NEXT message;
  RETURN NEXT missing;
END $$;

-- CDSL margin pledge instructions: a header line, then BOID,ISIN,Quantity,PledgeType,Date(dd-mm-yyyy).
-- Returns the message, then the rows whose ISIN is no product's.
CREATE FUNCTION Import_CDSLMarginPledgeInstructions(Module text, FilePath text, ModifyUser text, SegmentID text) RETURNS SETOF refcursor
LANGUAGE plpgsql AS $$
DECLARE message refcursor := 'message'; missing refcursor := 'missing'; n int;
BEGIN
  CREATE TEMP TABLE pledge_file (boid text, isin text, quantity numeric, pledgetype text, day text) ON COMMIT DROP;
  EXECUTE format('COPY pledge_file FROM %L WITH (FORMAT csv, HEADER true)', FilePath);
  INSERT INTO Trans_CDSLMarginPledge (CDSLMarginPledge_SegmentID, CDSLMarginPledge_BOID, CDSLMarginPledge_ProductID, CDSLMarginPledge_ISIN,
         CDSLMarginPledge_Quantity, CDSLMarginPledge_PledgeType, CDSLMarginPledge_Date, CDSLMarginPledge_CreateUser)
  SELECT SegmentID, trim(f.boid), p.Products_ID, p.Products_ISIN, f.quantity, trim(f.pledgetype), to_date(trim(f.day), 'DD-MM-YYYY'), ModifyUser::int
  FROM pledge_file f JOIN Master_Products p ON p.Products_ISIN = trim(f.isin);
  GET DIAGNOSTICS n = ROW_COUNT;
  OPEN message FOR SELECT n || ' pledge instructions imported' AS "Message";
  OPEN missing FOR SELECT trim(f.boid) AS "BOID", trim(f.isin) AS "ISIN", f.quantity AS "Quantity" FROM pledge_file f
    WHERE NOT EXISTS (SELECT 1 FROM Master_Products p WHERE p.Products_ISIN = trim(f.isin));
  RETURN NEXT message;
  RETURN NEXT missing;
END $$;

-- NSE scrip list: a header line, then Symbol,Series,CompanyName,ISIN,FaceValue. Every scrip is
-- stored and linked to the product of its ISIN. Returns the message, then the scrips with no product.
CREATE FUNCTION Import_NSE_Scrips(Module text, FilePath text, ModifyUser text) RETURNS SETOF refcursor
LANGUAGE plpgsql AS $$
DECLARE message refcursor := 'message'; missing refcursor := 'missing'; n int;
BEGIN
  CREATE TEMP TABLE scrip_file (symbol text, series text, company text, isin text, facevalue numeric) ON COMMIT DROP;
  EXECUTE format('COPY scrip_file FROM %L WITH (FORMAT csv, HEADER true)', FilePath);
  INSERT INTO Master_NSEScrips (NSEScrips_Symbol, NSEScrips_Series, NSEScrips_CompanyName, NSEScrips_ISIN, NSEScrips_FaceValue, NSEScrips_ProductID, NSEScrips_ModifyUser)
  SELECT trim(f.symbol), trim(f.series), trim(f.company), trim(f.isin), f.facevalue,
         (SELECT p.Products_ID FROM Master_Products p WHERE p.Products_ISIN = trim(f.isin)), ModifyUser::int
  FROM scrip_file f
  ON CONFLICT (NSEScrips_Symbol, NSEScrips_Series) DO UPDATE SET NSEScrips_CompanyName = EXCLUDED.NSEScrips_CompanyName,
     NSEScrips_ISIN = EXCLUDED.NSEScrips_ISIN, NSEScrips_FaceValue = EXCLUDED.NSEScrips_FaceValue,
     NSEScrips_ProductID = EXCLUDED.NSEScrips_ProductID, NSEScrips_ModifyUser = EXCLUDED.NSEScrips_ModifyUser;
  GET DIAGNOSTICS n = ROW_COUNT;
  OPEN message FOR SELECT n || ' scrips imported' AS "Message";
  OPEN missing FOR SELECT trim(f.symbol) AS "Symbol", trim(f.series) AS "Series", trim(f.isin) AS "ISIN" FROM scrip_file f
    WHERE NOT EXISTS (SELECT 1 FROM Master_Products p WHERE p.Products_ISIN = trim(f.isin));
  RETURN NEXT message;
  RETURN NEXT missing;
END $$;

-- Text from a page as an int, NULL when it is blank or not a number.
CREATE FUNCTION IntOrNull(value text) RETURNS int LANGUAGE sql IMMUTABLE AS $$
  SELECT CASE WHEN trim(value) ~ '^-?[0-9]+$' THEN trim(value)::int END
$$;

-- Writes one Config_ChargeSetup row per charge type of a brokerage plan; a type the plan already
-- has is updated, and records who changed it.
CREATE FUNCTION BrokerageCharge_Save(MainID text, Bases text[], Groups text[], PageSegment text, Segment text,
                                     UserID text, SavedAt text) RETURNS void
LANGUAGE plpgsql AS $$
DECLARE types text[] := ARRAY['ST', 'SX', 'SD', 'DM', 'SF', 'CT', 'RM', 'EF', 'TF', 'XC', 'XS', 'TI'];
BEGIN
  FOR i IN 1..12 LOOP
    INSERT INTO Config_ChargeSetup (ChargeSetup_MainID, ChargeSetup_ChargeType, ChargeSetup_ChargeBasis, ChargeSetup_ChargeGroup,
           ChargeSetup_PageSegment, ChargeSetup_Segment, ChargeSetup_CreateUser, ChargeSetup_CreateDateTime)
    VALUES (MainID::int, types[i], IntOrNull(Bases[i]), nullif(trim(Groups[i]), ''), IntOrNull(PageSegment), Segment,
            IntOrNull(UserID), coalesce(nullif(trim(SavedAt), '')::timestamp, localtimestamp))
    ON CONFLICT (ChargeSetup_MainID, ChargeSetup_ChargeType) DO UPDATE SET
      ChargeSetup_ChargeBasis = EXCLUDED.ChargeSetup_ChargeBasis, ChargeSetup_ChargeGroup = EXCLUDED.ChargeSetup_ChargeGroup,
      ChargeSetup_PageSegment = EXCLUDED.ChargeSetup_PageSegment, ChargeSetup_Segment = EXCLUDED.ChargeSetup_Segment,
      ChargeSetup_LastModifyUser = EXCLUDED.ChargeSetup_CreateUser, ChargeSetup_LastModifyDateTime = EXCLUDED.ChargeSetup_CreateDateTime;
  END LOOP;
END $$;

CREATE FUNCTION BrokerageChargeInsert_dgcx(
  ChargeSetup_MainID text, ChargeSetup_ServTaxBasis text DEFAULT NULL, ChargeSetup_STTBasis text DEFAULT NULL,
  ChargeSetup_StampDutyBasis text DEFAULT NULL, ChargeSetup_DematChargeBasis text DEFAULT NULL, ChargeSetup_SEBIFeeBasis text DEFAULT NULL,
  ChargeSetup_CttBasis text DEFAULT NULL, ChargeSetup_RMSBasis text DEFAULT NULL, ChargeSetup_ExchangeFeeBasis text DEFAULT NULL,
  ChargeSetup_TradingFeeBasis text DEFAULT NULL, ChargeSetup_ClearingFeeBasis text DEFAULT NULL, ChargeSetup_SettlementFeeBasis text DEFAULT NULL,
  ChargeSetup_TradeIncentiveBasis text DEFAULT NULL, ChargeSetup_ServTaxGroup text DEFAULT NULL, ChargeSetup_STTGroup text DEFAULT NULL,
  ChargeSetup_StampDutyGroup text DEFAULT NULL, ChargeSetup_DematChargeGroup text DEFAULT NULL, ChargeSetup_SEBIFeeGroup text DEFAULT NULL,
  ChargeSetup_CttSchemeGroup text DEFAULT NULL, ChargeSetup_RMSGroup text DEFAULT NULL, ChargeSetup_ExchangeFeeGroup text DEFAULT NULL,
  ChargeSetup_TradingFeeGroup text DEFAULT NULL, ChargeSetup_ClearingFeeGroup text DEFAULT NULL, ChargeSetup_SettlementFeeGroup text DEFAULT NULL,
  ChargeSetup_TradeIncentiveGroup text DEFAULT NULL, ChargeSetup_CreateUser text DEFAULT NULL, ChargeSetup_CreateDateTime text DEFAULT NULL,
  ChargeSetup_PageSegment text DEFAULT NULL, ChargeSetup_segment text DEFAULT NULL) RETURNS void
LANGUAGE sql AS $$
  SELECT BrokerageCharge_Save(ChargeSetup_MainID,
    ARRAY[ChargeSetup_ServTaxBasis, ChargeSetup_STTBasis, ChargeSetup_StampDutyBasis, ChargeSetup_DematChargeBasis, ChargeSetup_SEBIFeeBasis,
          ChargeSetup_CttBasis, ChargeSetup_RMSBasis, ChargeSetup_ExchangeFeeBasis, ChargeSetup_TradingFeeBasis, ChargeSetup_ClearingFeeBasis,
          ChargeSetup_SettlementFeeBasis, ChargeSetup_TradeIncentiveBasis],
    ARRAY[ChargeSetup_ServTaxGroup, ChargeSetup_STTGroup, ChargeSetup_StampDutyGroup, ChargeSetup_DematChargeGroup, ChargeSetup_SEBIFeeGroup,
          ChargeSetup_CttSchemeGroup, ChargeSetup_RMSGroup, ChargeSetup_ExchangeFeeGroup, ChargeSetup_TradingFeeGroup, ChargeSetup_ClearingFeeGroup,
          ChargeSetup_SettlementFeeGroup, ChargeSetup_TradeIncentiveGroup],
    ChargeSetup_PageSegment, ChargeSetup_segment, ChargeSetup_CreateUser, ChargeSetup_CreateDateTime)
$$;

CREATE FUNCTION BrokerageChargeUpdate_dgcx(
  ChargeSetup_MainID text, ChargeSetup_ServTaxBasis text DEFAULT NULL, ChargeSetup_STTBasis text DEFAULT NULL,
  ChargeSetup_StampDutyBasis text DEFAULT NULL, ChargeSetup_DematChargeBasis text DEFAULT NULL, ChargeSetup_SEBIFeeBasis text DEFAULT NULL,
  ChargeSetup_CttBasis text DEFAULT NULL, ChargeSetup_RMSBasis text DEFAULT NULL, ChargeSetup_ExchangeFeeBasis text DEFAULT NULL,
  ChargeSetup_TradingFeeBasis text DEFAULT NULL, ChargeSetup_ClearingFeeBasis text DEFAULT NULL, ChargeSetup_SettlementFeeBasis text DEFAULT NULL,
  ChargeSetup_TradeIncentiveBasis text DEFAULT NULL, ChargeSetup_ServTaxGroup text DEFAULT NULL, ChargeSetup_STTGroup text DEFAULT NULL,
  ChargeSetup_StampDutyGroup text DEFAULT NULL, ChargeSetup_DematChargeGroup text DEFAULT NULL, ChargeSetup_SEBIFeeGroup text DEFAULT NULL,
  ChargeSetup_CttSchemeGroup text DEFAULT NULL, ChargeSetup_RMSGroup text DEFAULT NULL, ChargeSetup_ExchangeFeeGroup text DEFAULT NULL,
  ChargeSetup_TradingFeeGroup text DEFAULT NULL, ChargeSetup_ClearingFeeGroup text DEFAULT NULL, ChargeSetup_SettlementFeeGroup text DEFAULT NULL,
  ChargeSetup_TradeIncentiveGroup text DEFAULT NULL, ChargeSetup_CreateUser text DEFAULT NULL, ChargeSetup_CreateDateTime text DEFAULT NULL,
  ChargeSetup_PageSegment text DEFAULT NULL, ChargeSetup_segment text DEFAULT NULL) RETURNS void
LANGUAGE sql AS $$
  SELECT BrokerageChargeInsert_dgcx(ChargeSetup_MainID, ChargeSetup_ServTaxBasis, ChargeSetup_STTBasis, ChargeSetup_StampDutyBasis,
    ChargeSetup_DematChargeBasis, ChargeSetup_SEBIFeeBasis, ChargeSetup_CttBasis, ChargeSetup_RMSBasis, ChargeSetup_ExchangeFeeBasis,
    ChargeSetup_TradingFeeBasis, ChargeSetup_ClearingFeeBasis, ChargeSetup_SettlementFeeBasis, ChargeSetup_TradeIncentiveBasis,
    ChargeSetup_ServTaxGroup, ChargeSetup_STTGroup, ChargeSetup_StampDutyGroup, ChargeSetup_DematChargeGroup, ChargeSetup_SEBIFeeGroup,
    ChargeSetup_CttSchemeGroup, ChargeSetup_RMSGroup, ChargeSetup_ExchangeFeeGroup, ChargeSetup_TradingFeeGroup, ChargeSetup_ClearingFeeGroup,
    ChargeSetup_SettlementFeeGroup, ChargeSetup_TradeIncentiveGroup, ChargeSetup_CreateUser, ChargeSetup_CreateDateTime,
    ChargeSetup_PageSegment, ChargeSetup_segment)
$$;

-- DGCX trading fee rules
CREATE FUNCTION TradingFeeDG_Insert(
  TradingFee_CompanyID text, TradingFee_SegmentID text, TradingFee_GroupCode text, TradingFee_AssetType text, TradingFee_ProductType text,
  TradingFee_ProductID text, TradingFee_ExchangeID text, TradingFee_TradeType text, TradingFee_TranType text, TradingFee_Rate numeric,
  TradingFee_RateType text, TradingFee_CalculateOn text, TradingFee_Decimals text, TradingFee_RoundOff text, TradingFee_MinPerUnit numeric,
  TradingFee_MaxPerUnit numeric, TradingFee_ChargeCurrency text, TradingFee_STApplicable text, TradingFee_DateFrom text,
  TradingFee_CreateUser text, TradingFee_CreateTime text, TradingFee_ModifyUser text) RETURNS void
LANGUAGE sql AS $$
  INSERT INTO Config_TradingFee (TradingFee_CompanyID, TradingFee_SegmentID, TradingFee_GroupCode, TradingFee_AssetType, TradingFee_ProductType,
         TradingFee_ProductID, TradingFee_ExchangeID, TradingFee_TradeType, TradingFee_TranType, TradingFee_Rate, TradingFee_RateType,
         TradingFee_CalculateOn, TradingFee_Decimals, TradingFee_RoundOff, TradingFee_MinPerUnit, TradingFee_MaxPerUnit, TradingFee_ChargeCurrency,
         TradingFee_STApplicable, TradingFee_DateFrom, TradingFee_CreateUser, TradingFee_CreateTime, TradingFee_ModifyUser)
  VALUES (TradingFee_CompanyID, TradingFee_SegmentID, TradingFee_GroupCode, TradingFee_AssetType, TradingFee_ProductType,
          TradingFee_ProductID, TradingFee_ExchangeID, TradingFee_TradeType, TradingFee_TranType, TradingFee_Rate, TradingFee_RateType,
          TradingFee_CalculateOn, IntOrNull(TradingFee_Decimals), IntOrNull(TradingFee_RoundOff), TradingFee_MinPerUnit, TradingFee_MaxPerUnit,
          TradingFee_ChargeCurrency, TradingFee_STApplicable, nullif(TradingFee_DateFrom, '')::timestamp, IntOrNull(TradingFee_CreateUser),
          nullif(TradingFee_CreateTime, '')::timestamp, IntOrNull(TradingFee_ModifyUser))
$$;

CREATE FUNCTION TradingFeeDG_Update(
  TradingFee_CompanyID text, TradingFee_SegmentID text, TradingFee_GroupCode text, TradingFee_AssetType text, TradingFee_ProductType text,
  TradingFee_ProductID text, TradingFee_ExchangeID text, TradingFee_TradeType text, TradingFee_TranType text, TradingFee_Rate numeric,
  TradingFee_RateType text, TradingFee_CalculateOn text, TradingFee_Decimals text, TradingFee_RoundOff text, TradingFee_MinPerUnit numeric,
  TradingFee_MaxPerUnit numeric, TradingFee_ChargeCurrency text, TradingFee_STApplicable text, TradingFee_DateFrom text,
  TradingFee_ModifyUser text, TradingFee_ModifyDate text, TradingFee_ID text) RETURNS void
LANGUAGE sql AS $$
  UPDATE Config_TradingFee SET TradingFee_CompanyID = $1, TradingFee_SegmentID = $2, TradingFee_GroupCode = $3, TradingFee_AssetType = $4,
         TradingFee_ProductType = $5, TradingFee_ProductID = $6, TradingFee_ExchangeID = $7, TradingFee_TradeType = $8, TradingFee_TranType = $9,
         TradingFee_Rate = $10, TradingFee_RateType = $11, TradingFee_CalculateOn = $12, TradingFee_Decimals = IntOrNull($13),
         TradingFee_RoundOff = IntOrNull($14), TradingFee_MinPerUnit = $15, TradingFee_MaxPerUnit = $16, TradingFee_ChargeCurrency = $17,
         TradingFee_STApplicable = $18, TradingFee_DateFrom = coalesce(nullif($19, '')::timestamp, TradingFee_DateFrom),
         TradingFee_ModifyUser = IntOrNull($20), TradingFee_ModifyDate = nullif($21, '')::timestamp
  WHERE TradingFee_ID = $22::int
$$;

-- Orient ledger balances: a header line, then AccountCode,AccountName,Balance. Returns, for each
-- account of the file that the books hold for the company and segment: code, name, status, then
-- the file's entries and balance, the books' entries and balance, debits, credits, and the
-- differences.
CREATE FUNCTION Import_Orient_FinBalances(FilePath text, ModifyUser text, ExcSegmt text, CompanyID text) RETURNS SETOF refcursor
LANGUAGE plpgsql AS $$
DECLARE report refcursor := 'report';
BEGIN
  CREATE TEMP TABLE orient_file (code text, name text, balance numeric) ON COMMIT DROP;
  EXECUTE format('COPY orient_file FROM %L WITH (FORMAT csv, HEADER true)', FilePath);
  OPEN report FOR
    WITH f AS (SELECT trim(code) AS code, max(trim(name)) AS name, count(*) AS n, sum(balance) AS balance FROM orient_file GROUP BY trim(code)),
         b AS (SELECT AccountLedger_AccountCode AS code, count(*) AS n, sum(AccountLedger_AmountDr - AccountLedger_AmountCr) AS balance,
                      count(*) FILTER (WHERE AccountLedger_AmountDr > 0) AS debits, sum(AccountLedger_AmountDr) AS debit,
                      count(*) FILTER (WHERE AccountLedger_AmountCr > 0) AS credits, sum(AccountLedger_AmountCr) AS credit
               FROM Trans_AccountLedger WHERE AccountLedger_CompanyID = CompanyID AND AccountLedger_ExchangeSegmentID = ExcSegmt
               GROUP BY AccountLedger_AccountCode)
    SELECT f.code AS "AccountCode", f.name AS "AccountName", CASE WHEN f.balance = b.balance THEN 'Matched' ELSE 'Difference' END AS "Status",
           f.n::int AS "FileEntries", f.balance AS "FileBalance", b.n::int AS "BookEntries", b.balance AS "BookBalance",
           b.debits::int AS "DebitEntries", b.debit AS "Debits", b.credits::int AS "CreditEntries", b.credit AS "Credits",
           (f.n - b.n)::int AS "EntryDifference", f.balance - b.balance AS "Difference", (f.balance = b.balance)::int AS "Matched"
    FROM f JOIN b ON b.code = f.code ORDER BY f.code;
  RETURN NEXT report;
END $$;

-- NSDL POA holder file: a header line, then HolderID,HolderName,PAN.
CREATE FUNCTION Import_NsdlPOAHolder(FilePath text, FileName text, ModifyUser text) RETURNS void
LANGUAGE plpgsql AS $$
BEGIN
  CREATE TEMP TABLE poa_holder_file (holder text, name text, pan text) ON COMMIT DROP;
  EXECUTE format('COPY poa_holder_file FROM %L WITH (FORMAT csv, HEADER true)', FilePath);
  INSERT INTO Master_NsdlPOAHolder (NsdlPOAHolder_HolderID, NsdlPOAHolder_Name, NsdlPOAHolder_PAN, NsdlPOAHolder_FileName, NsdlPOAHolder_ModifyUser)
  SELECT trim(holder), trim(name), trim(pan), FileName, IntOrNull(ModifyUser) FROM poa_holder_file
  ON CONFLICT (NsdlPOAHolder_HolderID) DO UPDATE SET NsdlPOAHolder_Name = EXCLUDED.NsdlPOAHolder_Name, NsdlPOAHolder_PAN = EXCLUDED.NsdlPOAHolder_PAN,
     NsdlPOAHolder_FileName = EXCLUDED.NsdlPOAHolder_FileName, NsdlPOAHolder_ModifyUser = EXCLUDED.NsdlPOAHolder_ModifyUser;
END $$;

-- NSDL corporate POA (group) file: a header line, then GroupID,GroupName,HolderID.
CREATE FUNCTION Import_NsdlPOACorporate(FilePath text, FileName text, ModifyUser text) RETURNS void
LANGUAGE plpgsql AS $$
BEGIN
  CREATE TEMP TABLE poa_group_file (grp text, name text, holder text) ON COMMIT DROP;
  EXECUTE format('COPY poa_group_file FROM %L WITH (FORMAT csv, HEADER true)', FilePath);
  INSERT INTO Master_NsdlPOACorporate (NsdlPOACorporate_GroupID, NsdlPOACorporate_GroupName, NsdlPOACorporate_HolderID, NsdlPOACorporate_FileName, NsdlPOACorporate_ModifyUser)
  SELECT trim(grp), trim(name), trim(holder), FileName, IntOrNull(ModifyUser) FROM poa_group_file
  ON CONFLICT (NsdlPOACorporate_GroupID, NsdlPOACorporate_HolderID) DO UPDATE SET NsdlPOACorporate_GroupName = EXCLUDED.NsdlPOACorporate_GroupName,
     NsdlPOACorporate_FileName = EXCLUDED.NsdlPOACorporate_FileName, NsdlPOACorporate_ModifyUser = EXCLUDED.NsdlPOACorporate_ModifyUser;
END $$;

-- NSDL client-POA mapping file: a header line, then ClientID,HolderID,EffectiveDate(dd-mm-yyyy).
CREATE FUNCTION Import_NsdlPOAClientMapping(FilePath text, FileName text, ModifyUser text) RETURNS void
LANGUAGE plpgsql AS $$
BEGIN
  CREATE TEMP TABLE poa_mapping_file (client text, holder text, effective text) ON COMMIT DROP;
  EXECUTE format('COPY poa_mapping_file FROM %L WITH (FORMAT csv, HEADER true)', FilePath);
  INSERT INTO Master_NsdlPOAClientMapping (NsdlPOAClientMapping_ClientID, NsdlPOAClientMapping_HolderID, NsdlPOAClientMapping_EffectiveDate,
         NsdlPOAClientMapping_FileName, NsdlPOAClientMapping_ModifyUser)
  SELECT trim(client), trim(holder), to_date(trim(effective), 'DD-MM-YYYY'), FileName, IntOrNull(ModifyUser) FROM poa_mapping_file
  ON CONFLICT (NsdlPOAClientMapping_ClientID, NsdlPOAClientMapping_HolderID) DO UPDATE SET
     NsdlPOAClientMapping_EffectiveDate = EXCLUDED.NsdlPOAClientMapping_EffectiveDate, NsdlPOAClientMapping_FileName = EXCLUDED.NsdlPOAClientMapping_FileName,
     NsdlPOAClientMapping_ModifyUser = EXCLUDED.NsdlPOAClientMapping_ModifyUser;
END $$;

-- The signature list: entries "HolderID~DocumentName~NSDL_Signatures/<file>.jpg~Create|Modify"
-- separated by ';'. Each holder's earlier signature documents are replaced by the listed ones.
CREATE FUNCTION sp_Import_NsdlClients_Signature(file_path text, userid text, create_modify_datetime text, version text) RETURNS void
LANGUAGE plpgsql AS $$
DECLARE signature int := (SELECT dty_id FROM tbl_master_documentType WHERE dty_applicableFor = 'NSDL Clients' AND dty_documentType = 'Signature');
BEGIN
  CREATE TEMP TABLE signature_list ON COMMIT DROP AS
    SELECT split_part(entry, '~', 1) AS holder, split_part(entry, '~', 2) AS name, split_part(entry, '~', 3) AS source
    FROM regexp_split_to_table(pg_read_file(file_path), ';') AS entry WHERE trim(entry) <> '';
  DELETE FROM tbl_master_document WHERE doc_documentTypeId = signature AND doc_contactId IN (SELECT holder FROM signature_list);
  INSERT INTO tbl_master_document (doc_contactId, doc_documentTypeId, doc_documentName, doc_source, doc_CreateUser, doc_CreateDateTime)
  SELECT holder, signature, name, source, IntOrNull(userid), nullif(create_modify_datetime, '')::timestamp FROM signature_list;
END $$;

-- Text from a page as a number, NULL when it is blank.
CREATE FUNCTION NumericOrNull(value text) RETURNS numeric LANGUAGE sql IMMUTABLE AS $$
  SELECT nullif(trim(value), '')::numeric
$$;

-- IFS: 'AddOREdit' inserts an IFS, or with IFS_ID updates it; an empty currency or group keeps
-- the IFS's own, and an empty date of incorporation is stored as 01-01-1900.
CREATE FUNCTION PRC_IFSINSERTUPDATEFETCHDELETE(ACTION text, IFS_Name text, IFS_Code text, IFS_Description text, IFS_Currency text,
  IFS_FaceValue text, IFS_DOInc text, IFS_GroupCode text, IFS_Units text, IFS_FundInvested text, IFS_CurrentValue text, IFS_NAV text,
  UserId text, IFS_ID text DEFAULT NULL) RETURNS void
LANGUAGE plpgsql AS $$
DECLARE incorporated timestamp := coalesce(nullif(trim(IFS_DOInc), '')::timestamp, '1900-01-01');
BEGIN
  IF ACTION <> 'AddOREdit' THEN
    RETURN;
  END IF;
  IF IFS_ID IS NULL THEN
    INSERT INTO Master_IFS (IFS_Name, IFS_Code, IFS_Description, IFS_Currency, IFS_FaceValue, IFS_DOInc, IFS_GroupCode, IFS_Units,
           IFS_FundInvested, IFS_CurrentValue, IFS_NAV, IFS_CreateUser, IFS_CreateDateTime)
    VALUES ($2, $3, $4, IntOrNull($5), NumericOrNull($6), incorporated, nullif(trim($8), ''), NumericOrNull($9),
            NumericOrNull($10), NumericOrNull($11), NumericOrNull($12), IntOrNull($13), localtimestamp);
  ELSE
    UPDATE Master_IFS m SET IFS_Name = $2, IFS_Code = $3, IFS_Description = $4, IFS_Currency = coalesce(IntOrNull($5), m.IFS_Currency),
           IFS_FaceValue = NumericOrNull($6), IFS_DOInc = incorporated, IFS_GroupCode = coalesce(nullif(trim($8), ''), m.IFS_GroupCode),
           IFS_Units = NumericOrNull($9), IFS_FundInvested = NumericOrNull($10), IFS_CurrentValue = NumericOrNull($11), IFS_NAV = NumericOrNull($12),
           IFS_ModifyUser = IntOrNull($13), IFS_ModifyDateTime = localtimestamp
    WHERE m.IFS_ID = $14::int;
  END IF;
END $$;
