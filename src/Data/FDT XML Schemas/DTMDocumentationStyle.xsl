<?xml version="1.0" encoding="utf-8"?>
<!-- Report style sheet of the print service (XSLT 1.0): turns the documentation a DTM gives for a
     function (root FDT in the DTM documentation namespace, one DocumentGroup per parameter group)
     into HTML. The service appends to FDT an element holding FdtInfo (tool title, version, copyright,
     date) and DtmInfo (the captions of the report). -->
<xsl:stylesheet version="1.0" xmlns:xsl="http://www.w3.org/1999/XSL/Transform"
    xmlns:dns="x-schema:DTMDocumentationSchema.xml" xmlns:fdt="x-schema:FDTDataTypesSchema.xml"
    xmlns:dtmi="x-schema:DTMInformationSchema.xml" exclude-result-prefixes="dns fdt dtmi">
  <xsl:output method="html" encoding="utf-8" indent="yes" />

  <xsl:variable name="tool" select="/dns:FDT/*/FdtInfo" />
  <xsl:variable name="caption" select="/dns:FDT/*/DtmInfo" />

  <xsl:template match="/dns:FDT">
    <html>
      <head>
        <title><xsl:value-of select="@title" /></title>
      </head>
      <body>
        <h1><xsl:value-of select="concat($tool/@Title, ' ', $tool/@Version)" /></h1>
        <p><xsl:value-of select="concat($tool/@Copyright, ' - ', $tool/@Date)" /></p>
        <h2><xsl:value-of select="$caption/@DeviceInformation" /></h2>
        <table border="1" cellpadding="2" cellspacing="0">
          <tr><th align="left"><xsl:value-of select="$caption/@DeviceType" /></th><td><xsl:value-of select="@fdt:deviceTypeId" /></td></tr>
          <tr><th align="left"><xsl:value-of select="$caption/@DeviceName" /></th><td><xsl:value-of select="@fdt:name" /></td></tr>
          <tr><th align="left"><xsl:value-of select="$caption/@Description" /></th><td><xsl:value-of select="@fdt:descriptor" /></td></tr>
          <tr><th align="left"><xsl:value-of select="$caption/@Vendor" /></th><td><xsl:value-of select="fdt:VersionInformation/@vendor" /></td></tr>
          <tr><th align="left"><xsl:value-of select="$caption/@Manufacturer" /></th><td><xsl:value-of select="@fdt:manufacturerId" /></td></tr>
          <tr><th align="left"><xsl:value-of select="$caption/@Date" /></th><td><xsl:value-of select="@fdt:date" /></td></tr>
        </table>
        <h2><xsl:value-of select="@title" /></h2>
        <xsl:apply-templates select="dns:DocumentGroup" />
      </body>
    </html>
  </xsl:template>

  <xsl:template match="dns:DocumentGroup">
    <h3><xsl:value-of select="@fdt:name" /></h3>
    <table border="1" cellpadding="2" cellspacing="0">
      <tr>
        <th align="left"><xsl:value-of select="$caption/@Parameter" /></th>
        <th align="left"><xsl:value-of select="$caption/@Value" /></th>
        <th align="left"><xsl:value-of select="$caption/@LowerValue" /></th>
        <th align="left"><xsl:value-of select="$caption/@UpperValue" /></th>
      </tr>
      <xsl:for-each select="dns:DocumentVariable">
        <tr>
          <td><xsl:value-of select="concat(@fdt:descriptor, ' (', @fdt:name, ')')" /></td>
          <td><xsl:value-of select="concat(@fdt:display, ' ', fdt:Unit/fdt:EnumeratorEntry/@name)" /></td>
          <td><xsl:value-of select="fdt:LowerRange/fdt:NumberData/@number" /></td>
          <td><xsl:value-of select="fdt:UpperRange/fdt:NumberData/@number" /></td>
        </tr>
      </xsl:for-each>
    </table>
  </xsl:template>
</xsl:stylesheet>
