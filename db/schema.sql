
    drop table if exists ActiveVersions cascade;

    drop table if exists ParameterDeploymentLogs cascade;

    drop table if exists ReleaseDeploymentLogs cascade;

    drop table if exists VersionDeploymentLogs cascade;

    drop table if exists Components cascade;

    drop table if exists VersionComponentDependencies cascade;

    drop table if exists Releases cascade;

    drop table if exists Versions cascade;

    drop table if exists Definitions cascade;

    drop table if exists DeploymentAgents cascade;

    drop table if exists Packages cascade;

    drop table if exists PackageTypes cascade;

    drop table if exists Parameters cascade;

    drop table if exists ParameterValues cascade;

    drop table if exists Templates cascade;

    drop table if exists TemplateTypes cascade;

    drop table if exists Environments cascade;

    drop table if exists Locations cascade;

    drop table if exists ServerAssignments cascade;

    drop table if exists Servers cascade;

    drop table if exists ServerRoles cascade;

    drop table if exists Users cascade;

    drop table if exists UserRoleAssignments cascade;

    create table ActiveVersions (
        Id  serial,
       Environment_id int4 not null,
       Version_id int4 not null,
       primary key (Id)
    );

    create table ParameterDeploymentLogs (
        Id  serial,
       Type varchar(255) not null,
       VersionDeploymentLog_id int4 not null,
       ParameterName varchar(255),
       ParameterValue text,
       primary key (Id)
    );

    create table ReleaseDeploymentLogs (
        Id  serial,
       DeploymentUniqueIdentifier uuid unique,
       StartTimestamp timestamp,
       EndTimestamp timestamp,
       Status varchar(255),
       Details text,
       Responsible_id int4 not null,
       Release_id int4 not null,
       Environment_id int4 not null,
       primary key (Id)
    );

    create table VersionDeploymentLogs (
        Id  serial,
       ReleaseDeploymentLog_id int4 not null,
       Version_id int4 not null,
       ActivationTemplate_id int4,
       DeactivationTemplate_id int4,
       DeploymentTemplate_id int4,
       primary key (Id)
    );

    create table Components (
        Id  serial,
       Name varchar(255) not null,
       Description varchar(255),
       Enabled boolean,
       Responsible_id int4,
       RequiredServerRole_id int4,
       primary key (Id)
    );

    create table VersionComponentDependencies (
        Component_id int4 not null,
       Version_id int4 not null
    );

    create table Releases (
        Id  serial,
       Name varchar(255) not null,
       Description varchar(255),
       Status varchar(255),
       Responsible_id int4,
       primary key (Id)
    );

    create table Versions (
        Id  serial,
       Name varchar(255) not null,
       Description varchar(255),
       Component_id int4 not null,
       Release_id int4,
       ActivePackage_id int4,
       primary key (Id)
    );

    create table Definitions (
        Id  serial,
       Type varchar(255) not null,
       Component_id int4,
       ActivationTemplate_id int4,
       DeactivationTemplate_id int4,
       Version_id int4,
       DeploymentTemplate_id int4,
       primary key (Id)
    );

    create table DeploymentAgents (
        Id  serial,
       Name varchar(255) not null,
       Enabled boolean,
       Address varchar(255),
       primary key (Id)
    );

    create table Packages (
        Id  serial,
       Type_id int4 not null,
       Version_id int4 not null,
       Content bytea,
       Comment text,
       primary key (Id)
    );

    create table PackageTypes (
        Id  serial,
       Name varchar(255) not null,
       Description varchar(255),
       Enabled boolean,
       primary key (Id)
    );

    create table Parameters (
        Id  serial,
       Name varchar(255) not null,
       Description varchar(255),
       Type varchar(255),
       Template_id int4 not null,
       primary key (Id)
    );

    create table ParameterValues (
        Id  serial,
       Type varchar(255) not null,
       Parameter_id int4 not null,
       Definition_id int4 not null,
       SerializedValue text,
       Environment_id int4,
       primary key (Id)
    );

    create table Templates (
        Id  serial,
       Type varchar(255) not null,
       Name varchar(255) not null,
       Description varchar(255),
       Enabled boolean,
       MultipleServersSupport boolean,
       Content bytea,
       Type_id int4 not null,
       primary key (Id)
    );

    create table TemplateTypes (
        Id  serial,
       Name varchar(255) not null,
       Description varchar(255),
       Enabled boolean,
       TemplateContentEditorConverterType varchar(255),
       TemplateContentEditorViewName varchar(255),
       primary key (Id)
    );

    create table Environments (
        Id  serial,
       Name varchar(255) not null,
       Description varchar(255),
       Enabled boolean,
       IsProduction boolean,
       Responsible_id int4,
       primary key (Id)
    );

    create table Locations (
        Id  serial,
       Name varchar(255) not null,
       Description varchar(255),
       DeploymentAgent_id int4,
       primary key (Id)
    );

    create table ServerAssignments (
        Id  serial,
       Server_id int4 not null,
       ServerRole_id int4 not null,
       Environment_id int4 not null,
       primary key (Id)
    );

    create table Servers (
        Id  serial,
       Name varchar(255) not null,
       Address varchar(255),
       Enabled boolean,
       Location_id int4,
       primary key (Id)
    );

    create table ServerRoles (
        Id  serial,
       Name varchar(255) not null,
       Description varchar(255),
       Enabled boolean,
       primary key (Id)
    );

    create table Users (
        Id  serial,
       Name varchar(255) not null,
       UserName varchar(255) not null unique,
       Email varchar(255),
       Enabled boolean,
       primary key (Id)
    );

    create table UserRoleAssignments (
        Id  serial,
       User_id int4 not null,
       UserRole varchar(255),
       primary key (Id)
    );

    alter table ActiveVersions 
        add constraint FK_ActiveVersion_Environment 
        foreign key (Environment_id) 
        references Environments;

    alter table ActiveVersions 
        add constraint FK_ActiveVersion_Version 
        foreign key (Version_id) 
        references Versions;

    alter table ParameterDeploymentLogs 
        add constraint FK_ParameterDeploymentLog_VersionDeploymentLog 
        foreign key (VersionDeploymentLog_id) 
        references VersionDeploymentLogs;

    alter table ReleaseDeploymentLogs 
        add constraint FK_ReleaseDeploymentLog_User 
        foreign key (Responsible_id) 
        references Users;

    alter table ReleaseDeploymentLogs 
        add constraint FK_ReleaseDeploymentLog_Release 
        foreign key (Release_id) 
        references Releases;

    alter table ReleaseDeploymentLogs 
        add constraint FK_ReleaseDeploymentLog_Environment 
        foreign key (Environment_id) 
        references Environments;

    alter table VersionDeploymentLogs 
        add constraint FK_VersionDeploymentLog_ReleaseDeploymentLog 
        foreign key (ReleaseDeploymentLog_id) 
        references ReleaseDeploymentLogs;

    alter table VersionDeploymentLogs 
        add constraint FK_VersionDeploymentLog_Version 
        foreign key (Version_id) 
        references Versions;

    alter table VersionDeploymentLogs 
        add constraint FK_VersionDeploymentLog_ActivationTemplate 
        foreign key (ActivationTemplate_id) 
        references Templates;

    alter table VersionDeploymentLogs 
        add constraint FK_VersionDeploymentLog_DeactivationTemplate 
        foreign key (DeactivationTemplate_id) 
        references Templates;

    alter table VersionDeploymentLogs 
        add constraint FK_VersionDeploymentLog_DeploymentTemplate 
        foreign key (DeploymentTemplate_id) 
        references Templates;

    alter table Components 
        add constraint FK_Component_User 
        foreign key (Responsible_id) 
        references Users;

    alter table Components 
        add constraint FK_Component_ServerRole 
        foreign key (RequiredServerRole_id) 
        references ServerRoles;

    alter table VersionComponentDependencies 
        add constraint FK_F6804B7 
        foreign key (Version_id) 
        references Versions;

    alter table VersionComponentDependencies 
        add constraint FK_724CA3DD 
        foreign key (Component_id) 
        references Components;

    alter table Releases 
        add constraint FK_Release_User 
        foreign key (Responsible_id) 
        references Users;

    alter table Versions 
        add constraint FK_Version_Component 
        foreign key (Component_id) 
        references Components;

    alter table Versions 
        add constraint FK_Version_Release 
        foreign key (Release_id) 
        references Releases;

    alter table Versions 
        add constraint FK_Version_Package 
        foreign key (ActivePackage_id) 
        references Packages;

    alter table Definitions 
        add constraint FK_ActivationDeactivationDefinition_Component 
        foreign key (Component_id) 
        references Components;

    alter table Definitions 
        add constraint FK_ActivationDeactivationDefinition_ActivationTemplate 
        foreign key (ActivationTemplate_id) 
        references Templates;

    alter table Definitions 
        add constraint FK_ActivationDeactivationDefinition_DeactivationTemplate 
        foreign key (DeactivationTemplate_id) 
        references Templates;

    alter table Definitions 
        add constraint FK_DeploymentDefinition_Version 
        foreign key (Version_id) 
        references Versions;

    alter table Definitions 
        add constraint FK_DeploymentDefinition_DeploymentTemplate 
        foreign key (DeploymentTemplate_id) 
        references Templates;

    alter table Packages 
        add constraint FK_Package_PackageType 
        foreign key (Type_id) 
        references PackageTypes;

    alter table Packages 
        add constraint FK_Package_Version 
        foreign key (Version_id) 
        references Versions;

    alter table Parameters 
        add constraint FK_Parameter_Template 
        foreign key (Template_id) 
        references Templates;

    alter table ParameterValues 
        add constraint FK_ParameterValue_Parameter 
        foreign key (Parameter_id) 
        references Parameters;

    alter table ParameterValues 
        add constraint FK_ParameterValue_Definition 
        foreign key (Definition_id) 
        references Definitions;

    alter table ParameterValues 
        add constraint FK_EnvironmentParameterValue_Environment 
        foreign key (Environment_id) 
        references Environments;

    alter table Templates 
        add constraint FK_Template_TemplateType 
        foreign key (Type_id) 
        references TemplateTypes;

    alter table Environments 
        add constraint FK_Environment_User 
        foreign key (Responsible_id) 
        references Users;

    alter table Locations 
        add constraint FK_Location_DeploymentAgent 
        foreign key (DeploymentAgent_id) 
        references DeploymentAgents;

    alter table ServerAssignments 
        add constraint FK_ServerAssignment_Server 
        foreign key (Server_id) 
        references Servers;

    alter table ServerAssignments 
        add constraint FK_ServerAssignment_ServerRole 
        foreign key (ServerRole_id) 
        references ServerRoles;

    alter table ServerAssignments 
        add constraint FK_ServerAssignment_Environment 
        foreign key (Environment_id) 
        references Environments;

    alter table Servers 
        add constraint FK_Server_Location 
        foreign key (Location_id) 
        references Locations;

    alter table UserRoleAssignments 
        add constraint FK_UserRoleAssignment_User 
        foreign key (User_id) 
        references Users;
