-- 菜单、权限及菜单权限数据表（Mtd.UseXml 不为 Y 时 D_Common 从这些表读取），使用前对数据库执行一次
if (select count(*) from sysobjects where id = object_id('dbo.t_SYS_Menu')) < 1
begin
	CREATE TABLE [dbo].[t_SYS_Menu](
		[id] [int] IDENTITY(1,1) NOT NULL,
		[MenuNo] [nvarchar](50) NULL,
		[ParentMenuNo] [nvarchar](50) NULL,
		[MenuText] [nvarchar](50) NULL,
		[MenuType] [tinyint] NULL,
		[TargetForm] [nvarchar](200) NULL,
		[TargetFormParameter] [nvarchar](50) NULL,
		[ClickEventParameter] [nvarchar](50) NULL,
		[Sort] [nvarchar](50) NULL,
		[IsValid] [bit] NULL,
	 CONSTRAINT [PK_t_SYS_Menu_1] PRIMARY KEY CLUSTERED 
	(
		[id] ASC
	)WITH (PAD_INDEX = OFF, STATISTICS_NORECOMPUTE = OFF, IGNORE_DUP_KEY = OFF, ALLOW_ROW_LOCKS = ON, ALLOW_PAGE_LOCKS = ON) ON [PRIMARY]
	) ON [PRIMARY]
end

if (select count(*) from sysobjects where id = object_id('dbo.t_SYS_UserAuthority')) < 1
begin
	CREATE TABLE [dbo].[t_SYS_UserAuthority](
		[id] [int] IDENTITY(1,1) NOT NULL,
		[AuthNo] [nvarchar](50) NULL,
		[Notes] [nvarchar](200) NULL,
		[AuthType] [tinyint] NULL,
	 CONSTRAINT [PK_t_SYS_UserAuthority_1] PRIMARY KEY CLUSTERED 
	(
		[id] ASC
	)WITH (PAD_INDEX = OFF, STATISTICS_NORECOMPUTE = OFF, IGNORE_DUP_KEY = OFF, ALLOW_ROW_LOCKS = ON, ALLOW_PAGE_LOCKS = ON) ON [PRIMARY]
	) ON [PRIMARY]
end

if (select count(*) from sysobjects where id = object_id('dbo.t_SYS_MenuAuthority')) < 1
begin
	CREATE TABLE [dbo].[t_SYS_MenuAuthority](
		[id] [int] IDENTITY(1,1) NOT NULL,
		[MenuNo] [nvarchar](50) NULL,
		[AuthNo] [nvarchar](50) NULL,
		[AuthType] [tinyint] NULL,
	 CONSTRAINT [PK_t_SYS_MenuAuthority_1] PRIMARY KEY CLUSTERED 
	(
		[id] ASC
	)WITH (PAD_INDEX = OFF, STATISTICS_NORECOMPUTE = OFF, IGNORE_DUP_KEY = OFF, ALLOW_ROW_LOCKS = ON, ALLOW_PAGE_LOCKS = ON) ON [PRIMARY]
	) ON [PRIMARY]
end
