<%@ Page Language="C#" AutoEventWireup="true" Inherits="SyncService.Service" %>
