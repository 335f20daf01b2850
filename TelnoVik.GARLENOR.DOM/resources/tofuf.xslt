<?xml version="1.0" encoding="utf-8"?>
<!-- Flat form XML (req and field elements) to the form's flat text: one "name:value" line each,
     requisites first, ended by "===". -->
<xsl:stylesheet version="1.0" xmlns:xsl="http://www.w3.org/1999/XSL/Transform">
  <xsl:output method="text" encoding="utf-8"/>
  <xsl:template match="/">
    <xsl:for-each select="//req">
      <xsl:value-of select="concat(@name, ':', @value, '&#13;&#10;')"/>
    </xsl:for-each>
    <xsl:for-each select="//field">
      <xsl:value-of select="concat(@code, ':', @value, '&#13;&#10;')"/>
    </xsl:for-each>
    <xsl:text>===&#13;&#10;</xsl:text>
  </xsl:template>
</xsl:stylesheet>
