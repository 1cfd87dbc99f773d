<%@ Application Codebehind="Global.asax.cs" Inherits="studentPortal.MvcApplication" Language="C#" %>
