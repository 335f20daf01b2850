<?xml version="1.0" encoding="utf-8"?>
<!-- Data tree of an EGRUL request to the request file: every node becomes an element of the same
     name, and a node's "value" attribute its text. -->
<xsl:stylesheet version="1.0" xmlns:xsl="http://www.w3.org/1999/XSL/Transform">
  <xsl:output method="xml" indent="yes" encoding="windows-1251"/>
  <xsl:template match="*">
    <xsl:element name="{local-name()}">
      <xsl:value-of select="@value"/>
      <xsl:apply-templates select="*"/>
    </xsl:element>
  </xsl:template>
</xsl:stylesheet>
