-- The accounts database of cloud mode (not a site script: RunScripts never takes it). One row per customer account: the
-- service (CheckCloud, GetAccounts) runs one service per active TIMETRACK_CLOUD row not yet expired, on the site database
-- that ConnectionString names; DataLayer looks the same row up by Account_id for the portal and the account's limits.
CREATE TABLE [Accounts] (
    [Account_id] nvarchar(50) NOT NULL PRIMARY KEY,
    [AccountType_id] nvarchar(50) NULL,
    [state] int NULL,
    [ConnectionString] nvarchar(max) NULL,
    [NumberOfUsers] int NULL,
    [ExpirationDate] datetime NULL,
    [ModuleService] bit NULL
);
