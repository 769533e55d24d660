-- CalriRix: the CRM database (MariaDB standing in for SQL Server; the connection runs with sql_mode MSSQL)
SET sql_mode = 'MSSQL';
