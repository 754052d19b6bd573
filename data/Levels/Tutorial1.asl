<?xml version="1.0" encoding="utf-8"?>
<LevelData xmlns:xsi="http://www.w3.org/2001/XMLSchema-instance" xmlns:xsd="http://www.w3.org/2001/XMLSchema" DataArray="2 1 1 1 1">
  <Name>#LEVEL#TUTORIAL#LEVEL1</Name>
  <Description>#LEVEL#TUTORIAL#LEVEL1#DESC</Description>
  <Energy>1</Energy>
  <Content>
    <anyType xsi:type="Shapes" shapeType="QUAD" shapeQuantity="1">
      <shapeColor><r>0.9</r><g>0.3</g><b>0.2</b><a>1</a></shapeColor>
    </anyType>
  </Content>
</LevelData>
