<?xml version="1.0" encoding="utf-8"?>
<!-- A document as an HTML fragment: its elements one a line, indented by depth, with their attributes and text. -->
<xsl:stylesheet version="1.0" xmlns:xsl="http://www.w3.org/1999/XSL/Transform">
  <xsl:output method="html" encoding="utf-8" />
  <xsl:template match="/">
    <pre><xsl:apply-templates select="*" /></pre>
  </xsl:template>
  <xsl:template match="*">
    <xsl:param name="indent" select="''" />
    <xsl:value-of select="concat($indent, local-name())" />
    <xsl:for-each select="@*">
      <xsl:value-of select="concat(' ', local-name(), '=&quot;', ., '&quot;')" />
    </xsl:for-each>
    <xsl:if test="normalize-space(text())">
      <xsl:value-of select="concat(': ', normalize-space(text()))" />
    </xsl:if>
    <xsl:text>&#10;</xsl:text>
    <xsl:apply-templates select="*">
      <xsl:with-param name="indent" select="concat($indent, '  ')" />
    </xsl:apply-templates>
  </xsl:template>
</xsl:stylesheet>
