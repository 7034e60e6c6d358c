-- The Investigator Dashboard's database: the indicator matrix that GetDataSet reads, the workers that
-- Employee_Drilldown_v2 returns, the cases, and demo rows for the program's default dates (2011-09-18 and 2011-09-19).
-- Run with: sqlcmd -S "(localdb)\MSSQLLocalDB" -E -i db\Demo_PelsaFen_Reporting.sql
-- A second run keeps the database and its cases, and lays the demo tables and rows anew.
IF DB_ID(N'Demo_PelsaFen_Reporting') IS NULL
    CREATE DATABASE [Demo_PelsaFen_Reporting];
GO
USE [Demo_PelsaFen_Reporting];
GO

DROP TABLE IF EXISTS [dbo].[demo_fact_indicator_matrix];
DROP TABLE IF EXISTS [dbo].[demo_dim_worker];
GO

CREATE TABLE [dbo].[demo_dim_worker] (
    [Worker_ID]  int           NOT NULL PRIMARY KEY,
    [First_Name] nvarchar(50)  NULL,
    [Last_Name]  nvarchar(50)  NULL,
    [Email]      nvarchar(100) NULL,
    [Department] nvarchar(50)  NULL,
    [Title]      nvarchar(50)  NULL
);

-- One row a worker and report date. Every indicator is numeric and nullable: GetDataSet reads NULL as 0.
CREATE TABLE [dbo].[demo_fact_indicator_matrix] (
    [Worker_ID]    int   NOT NULL,
    [ReportDate]   date  NOT NULL,
    [Sys1OutPage]  float NULL, [Sys2OutPage]  float NULL, [Sys3OutPage]  float NULL, [VpnOutUl]    float NULL, [DcOutAct]    float NULL,
    [NTL]          float NULL, [NonAct]       float NULL,
    [Sys1OutDoc]   float NULL, [Sys2OutDoc]   float NULL, [Sys3OutDoc]   float NULL, [VpnOutDl]    float NULL, [DcOutSys]    float NULL,
    [NonReg]       float NULL, [NonTech]      float NULL,
    [Sys1OutHrs]   float NULL, [Sys2OutHrs]   float NULL, [Sys3OutHrs]   float NULL, [VpnOutHrs]   float NULL, [DcOutHrs]    float NULL,
    [SecInc]       float NULL, [Sys1Unauth]   float NULL, [Sys2Unauth]   float NULL, [Sys3Unauth]  float NULL, [VpnUnauth]   float NULL, [Dc Unauth] float NULL,
    [Admin]        float NULL, [Blank2]       float NULL, [CC]           float NULL, [Blank1]      float NULL, [VpnOutGeo]   float NULL, [DcOutChg]  float NULL,
    [Sys1DnctCt]   float NULL, [Sys2DnctCt]   float NULL, [Sys3DnctCt]   float NULL, [VpnDownload] float NULL, [DcSystemCt]  float NULL,
    [Sys1AccessCt] float NULL, [Sys2AccessCt] float NULL, [Sys3AccessCt] float NULL, [VpnUpload]   float NULL, [DcAccessCt]  float NULL,
    PRIMARY KEY ([Worker_ID], [ReportDate])
);

-- The Cases tab's cases: Status is the last button pressed on the case, Investigator who has taken it.
IF OBJECT_ID(N'dbo.demo_case') IS NULL
    CREATE TABLE [dbo].[demo_case] (
        [Case_ID]      int IDENTITY(1, 1) NOT NULL PRIMARY KEY,
        [Worker_ID]    int           NOT NULL,
        [Email]        nvarchar(100) NULL,
        [Investigator] nvarchar(100) NULL,
        [Status]       nvarchar(20)  NOT NULL,
        [Notes]        nvarchar(max) NULL,
        [Updated]      datetime      NOT NULL
    );
GO

-- The worker's details; the program reads the email from the fourth column.
CREATE OR ALTER PROCEDURE [dbo].[Employee_Drilldown_v2] @worker_id int
AS
    SELECT [Worker_ID], [First_Name], [Last_Name], [Email], [Department], [Title]
    FROM [dbo].[demo_dim_worker]
    WHERE [Worker_ID] = @worker_id;
GO

INSERT INTO [dbo].[demo_dim_worker] ([Worker_ID], [First_Name], [Last_Name], [Email], [Department], [Title]) VALUES
    (1001, N'Alex',  N'Morgan', N'alex.morgan@example.com',  N'Finance',    N'Analyst'),
    (1002, N'Sam',   N'Reyes',  N'sam.reyes@example.com',    N'IT',         N'Administrator'),
    (1003, N'Jamie', N'Chen',   N'jamie.chen@example.com',   N'Operations', N'Coordinator');

-- The values fall into every colour rule of the boxes (below 2, 2 to below 3, 3 and more, exactly 100,
-- 1000000 and more) and of the galaxy (above 2, or not, in each series' columns).
INSERT INTO [dbo].[demo_fact_indicator_matrix] ([Worker_ID], [ReportDate],
    [Sys1OutPage], [Sys2OutPage], [Sys3OutPage], [VpnOutUl], [DcOutAct], [NTL], [NonAct],
    [Sys1OutDoc], [Sys2OutDoc], [Sys3OutDoc], [VpnOutDl], [DcOutSys], [NonReg], [NonTech],
    [Sys1OutHrs], [Sys2OutHrs], [Sys3OutHrs], [VpnOutHrs], [DcOutHrs],
    [SecInc], [Sys1Unauth], [Sys2Unauth], [Sys3Unauth], [VpnUnauth], [Dc Unauth],
    [Admin], [Blank2], [CC], [Blank1], [VpnOutGeo], [DcOutChg],
    [Sys1DnctCt], [Sys2DnctCt], [Sys3DnctCt], [VpnDownload], [DcSystemCt],
    [Sys1AccessCt], [Sys2AccessCt], [Sys3AccessCt], [VpnUpload], [DcAccessCt]) VALUES
    (1001, '2011-09-18', 12, 1, 4, 2, 0, 5, 2, 3, 0, 1, 2.5, 1, 0, 1, 2, 1, 0, 4, 0,
        100, 0, 0, 1, 1000000, 0, 2, NULL, 0, NULL, 3, 1, 6, 1, 2, 1, 1, 40, 3, 9, 1, 2),
    (1001, '2011-09-19', 15, 2, 6, 3, 1, 8, 3, 4, 1, 2, 12000000, 0, 1, 1, 3, 0, 1, 5, 1,
        1, 2, 0, 0, 3, 0, 100, NULL, 1, NULL, 0, 2, 7, 2, 3, 2, 1, 52, 6, 11, 2, 1),
    (1002, '2011-09-18', 3, 5, 0, 1, 2, 2, 0, 0, 3, 0, 1, 2, 0, 0, 0, 2, 0, 1, 0,
        0, 0, 3, 0, 0, 1, 0, NULL, 2, NULL, 1, 0, 1, 3, 0, 1, 1, 10, 18, 2, 1, 3),
    (1002, '2011-09-19', 2, 6, 1, 0, 1, 1, 1, 1, 4, 0, 0, 1, 2, 0, 1, 3, 0, 0, 1,
        0, 1, 0, 2, 0, 0, 1, NULL, 0, NULL, 0, 0, 1, 4, 1, 0, 1, 8, 20, 3, 0, 2),
    (1003, '2011-09-18', 1, 0, 1, 0, 1, 0, 0, 0, 1, 0, 0, 0, 0, 0, 1, 0, 0, 0, 0,
        0, 0, 0, 0, 0, 0, 0, NULL, 0, NULL, 0, 0, 1, 0, 1, 0, 1, 4, 1, 2, 0, 1),
    (1003, '2011-09-19', 0, 1, 0, 1, 0, 1, 0, 1, 0, 0, 1, 0, 0, 1, 0, 1, 1, 0, 0,
        0, 0, 0, 0, 0, 0, 0, NULL, 0, NULL, 0, 1, 0, 1, 0, 1, 0, 3, 2, 1, 1, 0);
GO
