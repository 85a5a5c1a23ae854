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
