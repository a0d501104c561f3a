<%@ WebHandler Language="C#" Class="Ixlelin.UserPanel.UID02140AUI" %>
