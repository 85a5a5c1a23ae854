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
