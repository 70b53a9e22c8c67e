<%@ Application Inherits="BELSANIA.MvcApplication" %>
