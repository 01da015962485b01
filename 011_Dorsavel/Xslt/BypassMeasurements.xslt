<?xml version="1.0" encoding="utf-8"?>
<!-- Bypass frame of the generic A2L XML: the record layouts (RECORD_LAYOUT <name> with FNC_VALUES of a size
     given by its data type); the code adds the bypass measurements under MEASUREMENTS. -->
<xsl:stylesheet version="1.0" xmlns:xsl="http://www.w3.org/1999/XSL/Transform">
  <xsl:output method="xml" indent="yes"/>

  <xsl:template match="/A2L_DATA">
    <BYPASS_INFO>
      <RECORD_LAYOUTS>
        <xsl:for-each select="PROJECT/MODULE/RECORD_LAYOUT">
          <RECORD_LAYOUT>
            <NAME><xsl:value-of select="Name/SubElement"/></NAME>
            <SIZE>
              <xsl:variable name="type" select="FNC_VALUES/Datatype/SubElement"/>
              <xsl:choose>
                <xsl:when test="$type = 'UBYTE' or $type = 'SBYTE'">1</xsl:when>
                <xsl:when test="$type = 'UWORD' or $type = 'SWORD'">2</xsl:when>
                <xsl:when test="$type = 'A_UINT64' or $type = 'A_INT64' or $type = 'FLOAT64_IEEE'">8</xsl:when>
                <xsl:otherwise>4</xsl:otherwise>
              </xsl:choose>
            </SIZE>
          </RECORD_LAYOUT>
        </xsl:for-each>
      </RECORD_LAYOUTS>
      <MEASUREMENTS/>
    </BYPASS_INFO>
  </xsl:template>
</xsl:stylesheet>
