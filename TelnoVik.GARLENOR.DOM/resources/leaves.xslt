<?xml version="1.0" encoding="utf-8"?>
<!-- Filled form tree (nodes with "value" attributes) to the flat form XML: indicator codes such as
     П000010000202 become "field" elements, every other filled leaf a "req" element. -->
<xsl:stylesheet version="1.0" xmlns:xsl="http://www.w3.org/1999/XSL/Transform">
  <xsl:output method="xml" indent="yes" encoding="utf-8"/>
  <xsl:template match="/">
    <form>
      <xsl:for-each select="//*[not(*) and @value != '']">
        <xsl:choose>
          <xsl:when test="starts-with(local-name(), 'П') and string-length(local-name()) = 13 and translate(substring(local-name(), 2), '0123456789', '') = ''">
            <field code="{local-name()}" value="{@value}"/>
          </xsl:when>
          <xsl:otherwise>
            <req name="{local-name()}" value="{@value}"/>
          </xsl:otherwise>
        </xsl:choose>
      </xsl:for-each>
    </form>
  </xsl:template>
</xsl:stylesheet>
