<%@ Application Inherits="SydeNix.Global" %>
