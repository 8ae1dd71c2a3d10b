<%@ Control Language="C#" AutoEventWireup="false" Inherits="SydeNix.Body.MngPages.LevelMng.LevelMng_MC" %>
<div><b>레벨 관리</b></div>
<br>
